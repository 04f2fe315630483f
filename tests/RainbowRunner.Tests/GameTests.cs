/*
 * Each test hands TheGame.Play an iterator script that runs inside the one shared game's Update,
 * and every yielded number is how many drawn frames pass before the script goes on. Scripts are
 * built from helper iterators that they splice in with foreach and yield return, so a helper's
 * waits become the caller's. ToolSet's static fields, the Menu and the save file are shared by all
 * tests in the run. For that reason most scripts first reach a known point through ToMainMenu or
 * StartGame, which reset the options and trial mode and quit any game left running. Asserts throw
 * inside the game's Update, and Play rethrows them on the test thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Rainbow_Runner;
using Xunit;
using static RainbowRunner.Tests.TheGame;

namespace RainbowRunner.Tests
{
    /// <summary>The jobs of the game, each from the start as a player with a gamepad reaches it.</summary>
    public partial class GameTests
    {
        [Fact]
        public void StartShowsTheLogoThenPressStartBeginsWithMusic()
        {
            // Play blocks the test thread until the script ends or throws, or until its default 60
            // seconds have passed.
            Play(PressStartScript());
        }

        [Fact]
        public void MainMenuMovesWithDPadAndStickPicksWithAAndGoesBackWithB()
        {
            Play(MainMenuScript());
        }

        static IEnumerable<int> MainMenuScript()
        {
            // The later asserts count from menuIndex 0, so they depend on the pointer sitting on
            // the first entry when the main menu is reached.
            foreach (int f in ToMainMenu()) yield return f;
            Menu menu = TheGame.Menu;
            foreach (int f in Press(Button.DPadDown)) yield return f;
            Assert.Equal(1, Field<int>(menu, "menuIndex"));
            // The stick is held at -32000 on SDL's Y axis for three frames and then centred. The
            // test expects this single push to move the pointer from 1 back to 0.
            SetAxis(Axis.LeftY, -32000);
            yield return 3;
            SetAxis(Axis.LeftY, 0);
            yield return 3;
            Assert.Equal(0, Field<int>(menu, "menuIndex"));
            foreach (int f in Press(Button.A)) yield return f;
            Assert.Equal(1, Field<int>(menu, "screenIndex"));
            // Up to 600 frames are allowed for canSelect. Every helper here waits on this flag
            // before it sends the next menu input.
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 600, "the play menu")) yield return f;
            foreach (int f in Press(Button.B)) yield return f;
            Assert.Equal(0, Field<int>(menu, "screenIndex"));
        }

        [Fact]
        public void OptionsToggleGameplayChangeControlsAndVolumeAndAreSavedInTheFullGame()
        {
            Play(OptionsScript());
            // The save is read only after Play returns, so the options must already have been
            // written by then.
            Assert.Contains("<OPTION_SOUTHPAW>true</OPTION_SOUTHPAW>", System.IO.File.ReadAllText(SaveFile));
            System.IO.File.Delete(SaveFile); // the tests after this one play with the default options
        }

        static IEnumerable<int> OptionsScript()
        {
            // The options are only checked as saved in the full game, so trial mode is turned off.
            // SHOWTUTORIAL is cleared first so that the assert further down can see the game set
            // it again.
            foreach (int f in ToMainMenu(trial: false)) yield return f;
            Menu menu = TheGame.Menu;
            ToolSet.SHOWTUTORIAL = false;
            // Main menu entry 3 opens the options, and entry 0 of the options opens screen 4.
            foreach (int f in Pick(3)) yield return f;
            foreach (int f in Pick(0)) yield return f;
            Assert.Equal(4, Field<int>(menu, "screenIndex"));
            // wait is false because a toggle leaves the menu on the same screen. Turning vibration
            // off must still start vibrationTimer.
            foreach (int f in Pick(0, false)) yield return f;
            Assert.False(ToolSet.OPTION_VIBRATION);
            Assert.True(ToolSet.vibrationTimer > 0);
            // Turning shaking off must still start shakeTimer.
            foreach (int f in Pick(1, false)) yield return f;
            Assert.False(ToolSet.OPTION_SHAKING);
            Assert.True(ToolSet.shakeTimer > 0);
            foreach (int f in Press(Button.B)) yield return f;
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the options menu")) yield return f;
            // Options entry 1 opens screen 5, the controls screen.
            foreach (int f in Pick(1)) yield return f;
            Assert.Equal(5, Field<int>(menu, "screenIndex"));
            foreach (int f in Press(Button.DPadRight)) yield return f;
            // ToMainMenu set the control type to 1, so one DPadRight press must make it 2.
            Assert.Equal(2, ToolSet.OPTION_CONTROLTYPE);
            foreach (int f in Pick(1, false)) yield return f;
            Assert.True(ToolSet.OPTION_SOUTHPAW);
            foreach (int f in Press(Button.B)) yield return f;
            // The test expects that leaving the controls screen with B turns the tutorial back on.
            Assert.True(ToolSet.SHOWTUTORIAL);
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the options menu")) yield return f;
            foreach (int f in Pick(2)) yield return f;
            // The volume is pinned to 0.5 so the rise is measured from a known value. DPadRight is
            // then held for 60 frames on volume entry 2, and the rise must be more than 0.05.
            float music = ToolSet.musicVolume = 0.5f;
            SetButton(Button.DPadRight, true);
            yield return 60;
            SetButton(Button.DPadRight, false);
            yield return 3;
            Assert.True(ToolSet.musicVolume > music + 0.05f);
            foreach (int f in Press(Button.B)) yield return f;
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the options menu")) yield return f;
            foreach (int f in Press(Button.B)) yield return f;
            Assert.Equal(0, Field<int>(menu, "screenIndex"));
            // Two more frames pass before the script ends. After that the test method reads the
            // save file.
            yield return 2;
        }

        [Fact]
        public void ArcadeBuildsTheStageReleasesEnemiesAndThePlayerRunsJumpsShootsAndMatchesColours()
        {
            // 120 seconds, twice Play's default, because this script waits on several walls.
            Play(ArcadeScript(), 120);
        }

        /// <summary>
        /// Maps a colour index to its button, and indices 0 and 4 both map to A. MeetWalls picks a
        /// mismatching colour as colorIndex % 4 + 1, which is always in 1..4. So colour 2 becomes 3
        /// (Y), and colours 0 and 4 both become 1 (X).
        /// </summary>
        static readonly Button[] colourButtons = { Button.A, Button.X, Button.Y, Button.B, Button.A };

        static IEnumerable<int> ArcadeScript()
        {
            // Arcade mode at the first difficulty, in trial mode.
            foreach (int f in StartGame(0, 0)) yield return f;
            Player player = TheGame.Player;
            Assert.Equal(ToolSet.GameType.ARCADE, ToolSet.GAMETYPE);
            Assert.Equal(ToolSet.Difficulty.BEGINNER, ToolSet.DIFFICULTY);
            Assert.True(ToolSet.LevelBlockCount > 0);
            // These are the starting lives and boss release time that this test pins for arcade at
            // the first difficulty.
            Assert.Equal(ToolSet.PARAM_MAXLIVES - 2, ToolSet.PARAM_LIVES);
            Assert.Equal((30 + 2) * 500 * ToolSet.BLOCKSIZE, ToolSet.LEVEL.boss.releaseTime);

            // The stick is held right for 10 frames, and the player's X must grow in that time.
            float x = player.position.X;
            SetAxis(Axis.LeftX, 32000);
            yield return 10;
            SetAxis(Axis.LeftX, 0);
            Assert.True(player.position.X > x, "moved right");
            // The player must be above FloorPoint after RightShoulder is held for 5 frames. A
            // smaller Y is higher on the screen.
            SetButton(Button.RightShoulder, true);
            yield return 5;
            Assert.True(player.position.Y < ToolSet.FloorPoint, "jumped");
            SetButton(Button.RightShoulder, false);
            // With the right stick held right for 3 frames, at least one bullet in bulletList must
            // be active.
            SetAxis(Axis.RightX, 32000);
            yield return 3;
            Assert.Contains(Field<Bullet[]>(player, "bulletList"), b => b.isActive);
            SetAxis(Axis.RightX, 0);

            // The score gained from the first matched wall must be exactly 16257. The next
            // mismatched wall must then cost exactly one life.
            ulong score = ToolSet.SCORE_ACTUAL;
            foreach (int f in MeetWalls(true, () => ToolSet.SCORE_ACTUAL > score)) yield return f;
            Assert.Equal(16257UL, ToolSet.SCORE_ACTUAL - score);
            int lives = ToolSet.PARAM_LIVES;
            foreach (int f in MeetWalls(false, () => ToolSet.PARAM_LIVES < lives)) yield return f;
            Assert.Equal(lives - 1, ToolSet.PARAM_LIVES);
        }

        /// <summary>Takes on the walls that come, in their colour or another, until what is
        /// awaited happens (a wall that comes while the player respawns passes harmlessly).</summary>
        static IEnumerable<int> MeetWalls(bool matching, Func<bool> happened)
        {
            // Each try handles one wall. happened is checked before each try, and the assert
            // allows at most four tries (0 to 3).
            for (int tries = 0; !happened(); tries++)
            {
                Assert.True(tries < 4, "no wall did it");
                Enemy wall = null;
                // The lambda assigns wall as a side effect, so once Until ends, wall holds the
                // first active wall of TypeIndex 0. It waits up to 1200 frames for one.
                foreach (int f in Until(() => (wall = ToolSet.LEVEL.enemyList.FirstOrDefault(e => e.isActive && e.TypeIndex == 0)) != null, 1200, "a wall")) yield return f;
                int colour = matching ? wall.colorIndex : wall.colorIndex % 4 + 1;
                foreach (int f in Press(colourButtons[colour])) yield return f;
                // The colour press must take effect within the 6 frames that Press takes.
                Assert.Equal(colour, TheGame.Player.colorIndex);
                // The wait ends when the wall deactivates or when the awaited change happens,
                // whichever comes first.
                foreach (int f in Until(() => !wall.isActive || happened(), 600, "the wall to pass")) yield return f;
            }
        }

        [Fact]
        public void TheBossClosesTheStageAndItsDeathLeadsToTheNextStageOrToGameBeatenInTrial()
        {
            // Two bosses are killed in one script, so the wait is raised to 120 seconds.
            Play(BossScript(), 120);
        }

        static IEnumerable<int> BossScript()
        {
            // The first boss is killed in the full game, so its death must lead to stage 1 and not
            // to game beaten.
            foreach (int f in StartGame(0, 0, trial: false)) yield return f;
            foreach (int f in KillTheBoss()) yield return f;
            foreach (int f in Until(() => ToolSet.STAGENUMBER == 1, 600, "the next stage")) yield return f;
            Assert.False(ToolSet.GAMEBEATEN);
            Assert.Equal(1, ToolSet.LEVEL.boss.bossIndex);
            Assert.True(ToolSet.LevelBlockCount > 0);

            // Trial is switched on mid-game. Killing the boss of stage 1 must then end the game as
            // beaten.
            Guide.SimulateTrialMode = true;
            foreach (int f in KillTheBoss()) yield return f;
            foreach (int f in Until(() => ToolSet.GAMEOVER, 600, "game beaten")) yield return f;
            Assert.True(ToolSet.GAMEBEATEN);
        }

        /// <summary>Brings the boss on at once (its release time is minutes into a stage), weakens it
        /// to one shot and shoots it as a player would.</summary>
        static IEnumerable<int> KillTheBoss()
        {
            Boss boss = ToolSet.LEVEL.boss;
            // Writing the level's private releaseTimer straight to the boss's releaseTime lets the
            // boss appear within 60 frames.
            SetField(ToolSet.LEVEL, "releaseTimer", boss.releaseTime);
            foreach (int f in Until(() => boss.isActive, 60, "the boss")) yield return f;
            foreach (int f in Until(() => boss.beenIntroduced, 900, "the boss to begin")) yield return f;
            boss.HP = 100;
            Player player = TheGame.Player;
            // Each round takes 2 frames, and the assert allows up to 900 rounds. The stick is
            // aimed in the first frame and centred in the second.
            for (int i = 0; !boss.isDying; i++)
            {
                Assert.True(i < 900, "the boss was not hit: HP " + boss.HP + ", lives " + ToolSet.PARAM_LIVES + ", boss at " + boss.damageBounds + ", player at " + player.position);
                // While the player is dead, the stick is left centred and the round only waits.
                if (player.isAlive)
                {
                    // The direction to the centre of the boss's damage bounds is normalised and
                    // then scaled to the stick's range. For a boss straight to the right, aim is
                    // (1, 0), which gives RightX 32000 and RightY 0.
                    Microsoft.Xna.Framework.Vector2 aim = boss.damageBounds.Center.ToVector2() - player.position;
                    aim.Normalize();
                    SetAxis(Axis.RightX, (short)(aim.X * 32000));
                    SetAxis(Axis.RightY, (short)(aim.Y * 32000));
                }
                yield return 1;
                SetAxis(Axis.RightX, 0);
                SetAxis(Axis.RightY, 0);
                yield return 1;
            }
            // The boss must reach exactly 0 HP. Then up to 600 frames are allowed for it to die or
            // to leave.
            Assert.Equal(0f, boss.HP);
            foreach (int f in Until(() => boss.hasDied || !boss.isActive, 600, "the boss to die")) yield return f;
        }

        [Fact]
        public void EndlessHasOneLifeAndRepeatsItsBlocksUntilThePlayerDies()
        {
            Play(EndlessScript());
        }

        static IEnumerable<int> EndlessScript()
        {
            // Endless mode at the first difficulty, in trial mode.
            foreach (int f in StartGame(1, 0)) yield return f;
            Assert.Equal(ToolSet.GameType.ENDLESS, ToolSet.GAMETYPE);
            Assert.Equal(1, ToolSet.PARAM_LIVES);
            // The release timer is set just past the value computed from BLOCKSIZE. Within two
            // frames it must be back under 1000, which is how the test sees the blocks repeat.
            SetField(ToolSet.LEVEL, "releaseTimer", (ToolSet.BLOCKSIZE + 1) * 500 * 10 + 1);
            yield return 2;
            Assert.True(Field<int>(ToolSet.LEVEL, "releaseTimer") < 1000);
            Assert.True(ToolSet.LevelBlockCount > 0);
            // The player has one life, so a single death must bring game over within 60 frames.
            TheGame.Player.Die(false);
            foreach (int f in Until(() => ToolSet.GAMEOVER, 60, "game over")) yield return f;
        }

        [Fact]
        public void WallRunAndBossRushAreLockedInTrialAndPlayInTheFullGame()
        {
            // The three scripts run in this order in one test. The locked check runs in trial, and
            // the next two scripts each turn trial off.
            Play(LockedModesScript());
            Play(WallRunScript(), 90);
            Play(BossRushScript(), 90);
        }

        static IEnumerable<int> LockedModesScript()
        {
            foreach (int f in ToMainMenu()) yield return f;
            Menu menu = TheGame.Menu;
            // Main menu entry 0 opens screen 1, the play menu, and its entries 2 and 3 are wall
            // run and boss rush. In trial, picking either must only show the trial text and stay
            // on screen 1.
            foreach (int f in Pick(0)) yield return f;
            foreach (int f in Pick(2, false)) yield return f;
            Assert.True(Field<bool>(menu, "trialModeTextShow"));
            Assert.Null(ToolSet.gamer);
            foreach (int f in Pick(3, false)) yield return f;
            Assert.True(Field<bool>(menu, "trialModeTextShow"));
            Assert.Equal(1, Field<int>(menu, "screenIndex"));
            Assert.True(Guide.IsTrialMode);
        }

        static IEnumerable<int> WallRunScript()
        {
            foreach (int f in StartGame(2, 0, trial: false)) yield return f;
            Assert.Equal(ToolSet.GameType.WALLRUN, ToolSet.GAMETYPE);
            // Every block in use, the first LevelBlockCount entries of ORDERARRAY, must have an X
            // of 0.
            Assert.All(ToolSet.LEVEL.ORDERARRAY.Take(ToolSet.LevelBlockCount), p => Assert.Equal(0, p.X));
            foreach (int f in MeetWalls(true, () => ToolSet.SCORE_ACTUAL > 0)) yield return f;
            // The first matched wall must give a score of exactly 100 from a score of 0.
            Assert.Equal(100UL, ToolSet.SCORE_ACTUAL);
        }

        static IEnumerable<int> BossRushScript()
        {
            foreach (int f in StartGame(3, 0, trial: false)) yield return f;
            Assert.Equal(ToolSet.GameType.BOSSRUSH, ToolSet.GAMETYPE);
            // Boss rush starts with 99 lives and the boss already active.
            Assert.Equal(99, ToolSet.PARAM_LIVES);
            Boss boss = ToolSet.LEVEL.boss;
            Assert.True(boss.isActive);
            foreach (int f in Until(() => ToolSet.TIME_DISPLAYER >= 1, 200, "the timer")) yield return f;
            // A death once the timer reads at least 1 must add a 30 penalty and keep the lives at
            // 99.
            TheGame.Player.Die(false);
            Assert.Equal(30UL, ToolSet.PENALTY_DISPLAYER);
            Assert.Equal(99, ToolSet.PARAM_LIVES);
            foreach (int f in Until(() => boss.beenIntroduced, 900, "the boss to begin")) yield return f;
            // Setting HP to 0 after the introduction must bring on the next boss. The script kept
            // the same Boss object, which must then report bossIndex 1.
            boss.HP = 0;
            foreach (int f in Until(() => ToolSet.STAGENUMBER == 1, 600, "the next boss")) yield return f;
            Assert.Equal(1, boss.bossIndex);
        }

        [Fact]
        public void TheFirstGameShowsTheTutorialStepByStepAndStartSkipsIt()
        {
            Play(TutorialScript());
        }

        static IEnumerable<int> TutorialScript()
        {
            // tutorial: true makes StartGame set SHOWTUTORIAL before the game begins. The tutorial
            // must reach its second hint within 600 frames.
            foreach (int f in StartGame(0, 0, tutorial: true)) yield return f;
            Assert.True(ToolSet.SHOWTUTORIAL);
            foreach (int f in Until(() => ToolSet.TUTORIALINDEX == 1, 600, "the second hint")) yield return f;
            // Start must skip the tutorial and leave the game running rather than paused.
            foreach (int f in Press(Button.Start)) yield return f;
            Assert.False(ToolSet.SHOWTUTORIAL);
            Assert.Equal(ToolSet.GameState.Running, ToolSet.gameState);
        }

        [Fact]
        public void PauseResumesRestartsChangesTheSongAndQuits()
        {
            Play(PauseScript());
        }

        static IEnumerable<int> PauseScript()
        {
            foreach (int f in StartGame(0, 0)) yield return f;
            // Start pauses the game and B resumes it.
            foreach (int f in Press(Button.Start)) yield return f;
            Assert.Equal(ToolSet.GameState.Paused, ToolSet.gameState);
            foreach (int f in Press(Button.B)) yield return f;
            Assert.Equal(ToolSet.GameState.Running, ToolSet.gameState);
            // The game is paused again and the pointer goes down twice from the top to entry 2.
            // The test changes the song with that entry.
            foreach (int f in Press(Button.Start)) yield return f;
            foreach (int f in Press(Button.DPadDown)) yield return f;
            foreach (int f in Press(Button.DPadDown)) yield return f;
            List<int> songs = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                // On each A press the new song index must match SoundManager's, the cue from
                // before must stop, and the new cue must play.
                Cue before = SoundManager.bgm;
                foreach (int f in Press(Button.A)) yield return f;
                songs.Add(ToolSet.BGMINDEX);
                Assert.Equal(ToolSet.BGMINDEX, SoundManager.bGmIndex);
                Assert.False(before.IsPlaying); // the Music category holds one song
                Assert.True(SoundManager.bgm.IsPlaying);
            }
            Assert.All(songs, i => Assert.InRange(i, 0, 2)); // fewer songs in trial
            // All three songs must be different and must lie in 0 to 2.
            Assert.Equal(3, songs.Distinct().Count());
            // Entry 1 restarts the level. The score of 1000 set here must be 0 after the restart,
            // with the game running.
            foreach (int f in Press(Button.DPadUp)) yield return f;
            ToolSet.SCORE_ACTUAL = 1000;
            foreach (int f in Press(Button.A)) yield return f;
            Assert.Equal(ToolSet.GameState.Running, ToolSet.gameState);
            Assert.Equal(0UL, ToolSet.SCORE_ACTUAL);
            foreach (int f in Press(Button.Start)) yield return f;
            // The pause menu is opened again, and three presses from the top reach entry 3, which
            // leads to the title.
            for (int i = 0; i < 3; i++)
                foreach (int f in Press(Button.DPadDown)) yield return f;
            foreach (int f in Press(Button.A)) yield return f;
            Assert.Equal(ToolSet.GameState.Title, ToolSet.gameState);
        }

        [Fact]
        public void GameOverRetriesTheLevelOrQuitsAndInTrialOffersThePurchase()
        {
            Play(GameOverScript());
        }

        static IEnumerable<int> GameOverScript()
        {
            // Each loss of the last life below brings up the game over menu.
            foreach (int f in StartGame(0, 0)) yield return f;
            foreach (int f in LoseTheLastLife()) yield return f;
            // Entry 0 retries the level. Game over must end, the lives must be back to the
            // starting count, and the game must be running.
            foreach (int f in Press(Button.A)) yield return f;
            Assert.False(ToolSet.GAMEOVER);
            Assert.Equal(ToolSet.PARAM_MAXLIVES - 2, ToolSet.PARAM_LIVES);
            Assert.Equal(ToolSet.GameState.Running, ToolSet.gameState);
            foreach (int f in LoseTheLastLife()) yield return f;
            // Entry 1 keeps the game over screen up in trial. Entry 2, one more press down, leads
            // to the title.
            foreach (int f in Press(Button.DPadDown)) yield return f;
            foreach (int f in Press(Button.A)) yield return f;
            Assert.True(ToolSet.GAMEOVER);
            Assert.True(Guide.IsTrialMode);
            foreach (int f in Press(Button.DPadDown)) yield return f;
            foreach (int f in Press(Button.A)) yield return f;
            Assert.False(ToolSet.GAMEOVER);
            Assert.Equal(ToolSet.GameState.Title, ToolSet.gameState);
        }

        static IEnumerable<int> LoseTheLastLife()
        {
            // Up to 300 frames are allowed for the player to be alive again. Then the lives are
            // forced to 1, so the next death must give game over.
            foreach (int f in Until(() => TheGame.Player.isAlive, 300, "the player")) yield return f;
            ToolSet.PARAM_LIVES = 1;
            TheGame.Player.Die(false);
            foreach (int f in Until(() => ToolSet.GAMEOVER, 60, "game over")) yield return f;
            // 20 more frames pass before the caller's next press.
            yield return 20;
        }

        [Fact]
        public void AHighScoreTakesInitialsIsSavedAndShowsOnTheScoresScreen()
        {
            Play(HighScoreScript());
        }

        static IEnumerable<int> HighScoreScript()
        {
            // Full game at difficulty 2, so the arcade score lands in the table's difficulty 2
            // column.
            foreach (int f in StartGame(0, 2, trial: false)) yield return f;
            HighScoreTable table = TheGame.Menu.highScoreTable;
            // The high score is set and all three initials are zeroed before the game ends. At
            // game over the table must be taking initials.
            ToolSet.SCORE_ACTUAL = 60000000;
            ToolSet.IN1 = ToolSet.IN2 = ToolSet.IN3 = 0;
            foreach (int f in LoseTheLastLife()) yield return f;
            Assert.True(table.inputMode);
            foreach (int f in Press(Button.DPadUp)) yield return f;
            foreach (int f in Press(Button.DPadRight)) yield return f;
            foreach (int f in Press(Button.DPadUp)) yield return f;
            foreach (int f in Press(Button.DPadUp)) yield return f;
            foreach (int f in Press(Button.LeftShoulder)) yield return f;
            foreach (int f in Press(Button.DPadDown)) yield return f;
            foreach (int f in Press(Button.RightShoulder)) yield return f;
            foreach (int f in Press(Button.RightShoulder)) yield return f;
            foreach (int f in Press(Button.RightShoulder)) yield return f;
            // After these presses, input mode must be over, and two frames later the save must
            // hold the score and the initials ACA.
            Assert.False(table.inputMode);
            yield return 2;
            string saved = System.IO.File.ReadAllText(SaveFile);
            Assert.Contains("<unsignedLong>60000000</unsignedLong>", saved);
            Assert.Contains("<string>ACA</string>", saved);

            // Clearing DataLoaded makes opening the scores screen load the save again. After the
            // load, the top arcade row at difficulty 2 must show the score.
            ToolSet.DataLoaded = false;
            foreach (int f in ToMainMenu(trial: false)) yield return f;
            foreach (int f in Pick(1)) yield return f;
            Assert.True(ToolSet.DataLoaded);
            Assert.Equal("60000000", table.string_scoreArcade[2][0]);
            // DPadRight must change the mode shown to 1. Down and then Left must change the
            // difficulty shown to 1.
            foreach (int f in Press(Button.DPadRight)) yield return f;
            Assert.Equal(1, table.displayModeIndex);
            foreach (int f in Press(Button.DPadDown)) yield return f;
            foreach (int f in Press(Button.DPadLeft)) yield return f;
            Assert.Equal(1, table.displayDifficultyIndex);

            System.IO.File.WriteAllText(SaveFile, "not a save"); // a corrupt save is not loaded, and the game goes on
            ToolSet.DataLoaded = false;
            foreach (int f in ToMainMenu(trial: false)) yield return f;
            foreach (int f in Pick(1)) yield return f;
            // A corrupt save leaves DataLoaded false, and the table keeps the score it already
            // holds. The file is then deleted so later tests run without a save.
            Assert.False(ToolSet.DataLoaded);
            Assert.Equal("60000000", table.string_scoreArcade[2][0]);
            System.IO.File.Delete(SaveFile);
        }

        [Fact]
        public void InTrialScoresAreNotSavedAndPurchaseAsksToSignIn()
        {
            Play(TrialScoresScript());
        }

        static IEnumerable<int> TrialScoresScript()
        {
            foreach (int f in ToMainMenu()) yield return f;
            HighScoreTable table = TheGame.Menu.highScoreTable;
            // In trial, main menu entry 1 must open screen 2 with the table shown and no initials
            // input.
            foreach (int f in Pick(1)) yield return f;
            Assert.True(table.displayToggle);
            Assert.Equal(2, Field<int>(TheGame.Menu, "screenIndex"));
            Assert.False(table.inputMode);
            TheGame.Menu.Purchase();
            Assert.Null(ToolSet.gamer);
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void SongsAndEffectsPlayInTheirCategoriesAndMusicPausesWithoutFocus()
        {
            Play(SoundScript());
        }

        static IEnumerable<int> SoundScript()
        {
            foreach (int f in ToMainMenu()) yield return f;
            // These read SoundManager's private static categories and, below, MonoGame's private
            // _volume and _sounds fields. A rename in either breaks the script.
            AudioCategory music = Field<AudioCategory>(null, "musicCategory", typeof(SoundManager));
            AudioCategory effects = Field<AudioCategory>(null, "effectsCategory", typeof(SoundManager));
            ToolSet.musicVolume = 0.3f;
            ToolSet.effectsVolume = 0.6f;
            // DPadDown is held for two frames. In that time the set volumes must reach both
            // categories and some effect must be playing in the effects category.
            SetButton(Button.DPadDown, true);
            yield return 2;
            Assert.Equal(0.3f, Field<float[]>(music, "_volume")[0]);
            Assert.Equal(0.6f, Field<float[]>(effects, "_volume")[0]);
            Assert.Contains(Field<System.Collections.IEnumerable>(effects, "_sounds").Cast<object>(), sound => (bool)sound.GetType().GetProperty("Playing").GetValue(sound));
            SetButton(Button.DPadDown, false);
            Assert.True(SoundManager.bgm.IsPlaying);
            // SetActive reports the window as losing focus through the platform. The song must be
            // paused within 3 frames and resumed within 3 frames of focus coming back.
            SetActive(false);
            yield return 3;
            Assert.True(SoundManager.bgm.IsPaused);
            SetActive(true);
            yield return 3;
            Assert.False(SoundManager.bgm.IsPaused);
            // Song 4 must play under the cue name bgm_whiteskies, the fifth name in XactTool's
            // bgmNames.
            SoundManager.CheckBGM(4);
            Assert.True(SoundManager.bgm.IsPlaying);
            Assert.Equal("bgm_whiteskies", SoundManager.bgm.Name);
        }

        [Fact]
        public void TheEffectsTintEnemiesByColourAndTheScreenShakesAndTheGamepadRumbles()
        {
            Play(LookScript(), 90);
        }

        /// <summary>
        /// Expected tint for each colorIndex, with 0 being white. AssertNear compares against these
        /// colours.
        /// </summary>
        static readonly Color[] tints = { Color.White, new Color(153, 255, 255), new Color(255, 255, 153), new Color(255, 153, 178), new Color(153, 255, 178) };

        static IEnumerable<int> LookScript()
        {
            foreach (int f in StartGame(0, 0)) yield return f;
            Enemy wall = null;
            // A wall left of x 1100 is chosen so that the sampled point (X + 10, Y + 100) lies
            // inside the 1280 by 720 screen.
            foreach (int f in Until(() => (wall = ToolSet.LEVEL.enemyList.FirstOrDefault(e => e.isActive && e.TypeIndex == 0 && e.bounds.X < 1100)) != null, 1200, "a wall")) yield return f;
            Color[] screen = new Color[1280 * 720];
            // Screen waits until the next drawn frame has been copied into screen. A point (x, y)
            // is at index y * 1280 + x, so (910, 300) is at 384910.
            foreach (int f in Screen(screen)) yield return f;
            Point inside = new Point(wall.bounds.X + 10, wall.bounds.Y + 100);
            AssertNear(tints[wall.colorIndex], screen[inside.Y * 1280 + inside.X]);

            // A bullet wave is activated and the skull wall is set fully visible and damaging. Two
            // frames later, a corner away from the wave must be drawn near (255, 77, 77).
            SpecialAttack wave = new SpecialAttack(SpecialAttack.SPATTACKTYPE.BulletWave) { attackSwitch = true };
            wave.Activate(1);
            ToolSet.SkullWallTransparency = 1;
            ToolSet.SkullWallDamaging = true;
            yield return 2;
            foreach (int f in Screen(screen)) yield return f;
            wave.Deactivate();
            // The corner is picked from the wave's bounds. If its left edge is past 40, the bottom
            // left (10, 700) is used; otherwise the top right (1270, 10).
            Point outside = wave.bounds.Left > 40 ? new Point(10, 700) : new Point(1270, 10);
            AssertNear(new Color(255, 77, 77), screen[outside.Y * 1280 + outside.X]);

            // With shaking on, the shake vector or power must be non-zero and the gamepad must
            // rumble. With shaking off, the vector must stay zero.
            ToolSet.ShakeScreen();
            yield return 2;
            Assert.NotEqual(Microsoft.Xna.Framework.Vector2.Zero, ToolSet.shakeVector + new Microsoft.Xna.Framework.Vector2(ToolSet.shakePower, 0));
            Assert.True(ToolSet.vibrationPower > 0);
            ToolSet.OPTION_SHAKING = false;
            ToolSet.ShakeScreen();
            yield return 2;
            Assert.Equal(Microsoft.Xna.Framework.Vector2.Zero, ToolSet.shakeVector);
        }

        static void AssertNear(Color expected, Color seen)
        {
            // Each channel may differ by at most 7. For an expected 153, a drawn 159 passes and a
            // drawn 161 fails.
            Assert.True(Math.Abs(seen.R - expected.R) < 8 && Math.Abs(seen.G - expected.G) < 8 && Math.Abs(seen.B - expected.B) < 8,
                "expected " + expected + ", drawn " + seen);
        }

        // ---- helpers: the way a player gets somewhere ----

        static IEnumerable<int> PressStartScript()
        {
            Menu menu = TheGame.Menu;
            // Up to 900 frames are allowed for the prompt to be drawn with its delay at 0. The
            // game must not have begun yet, and the logo must have been shown.
            foreach (int f in Until(() => Field<bool>(menu, "pressStartDraw") && Field<int>(menu, "pressStartDelay") == 0, 900, "press start")) yield return f;
            Assert.False(Field<bool>(menu, "gameBegun"));
            Assert.True(Field<bool>(menu, "logoShown"));
            Assert.Equal(new Rectangle(0, 0, 1280, 720), ToolSet.viewBounds);
            // Start must begin the game, shake the screen and play song 0. Then the main menu must
            // become selectable.
            foreach (int f in Press(Button.Start)) yield return f;
            Assert.True(Field<bool>(menu, "gameBegun"));
            Assert.True(ToolSet.shakeTimer > 0);
            Assert.Equal(0, SoundManager.bGmIndex);
            Assert.True(SoundManager.bgm.IsPlaying);
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the main menu")) yield return f;
        }

        /// <summary>To the main menu, ready for input: from the start, or as quitting a game does.</summary>
        static IEnumerable<int> ToMainMenu(bool trial = true)
        {
            // These options are set again on every visit because ToolSet is static and a test may
            // have changed them.
            Guide.SimulateTrialMode = trial;
            ToolSet.OPTION_CONTROLTYPE = 1;
            ToolSet.OPTION_SOUTHPAW = false;
            ToolSet.OPTION_VIBRATION = true;
            ToolSet.OPTION_SHAKING = true;
            Menu menu = TheGame.Menu;
            // Only the first visit in the run takes the press start path. Every later visit quits
            // the current game instead.
            if (!Field<bool>(menu, "gameBegun"))
            {
                foreach (int f in PressStartScript()) yield return f;
                yield break;
            }
            // After Quit sets the title state, the script waits 2 frames and presses A. Then up to
            // 900 frames are allowed for the main menu to become selectable.
            Quit();
            yield return 2;
            foreach (int f in Press(Button.A)) yield return f;
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the main menu")) yield return f;
        }

        /// <summary>Leaves any game for the title, as quitting from the pause or game over menu does.</summary>
        static void Quit()
        {
            Menu menu = TheGame.Menu;
            // The game over flags, scores, skull wall, table modes and the indices of both menus
            // are cleared before the player and level are reset. The state is set to Title last.
            ToolSet.GAMEOVER = false;
            ToolSet.GAMEBEATEN = false;
            ToolSet.SCORE_ACTUAL = 0;
            ToolSet.SCORE_DISPLAYER = 0;
            ToolSet.PENALTY_DISPLAYER = 0;
            ToolSet.SkullWallActive = false;
            menu.highScoreTable.displayToggle = false;
            menu.highScoreTable.inputMode = false;
            SetField(TheGame.DrawManager, "GAMEOVEROPTIONINDEX", 0);
            SetField(TheGame.DrawManager, "PAUSEOPTIONINDEX", 0);
            TheGame.Player.Die(true);
            ToolSet.LEVEL.ResetAll(0);
            menu.Reset();
            ToolSet.gameState = ToolSet.GameState.Title;
        }

        /// <summary>Moves the pointer to a menu entry and picks it.</summary>
        static IEnumerable<int> Pick(int index, bool wait = true)
        {
            Menu menu = TheGame.Menu;
            // Each step is one 6-frame press, up or down toward index. Going from 0 to 3 takes
            // three DPadDown presses, 18 frames, before the 6-frame A press. An index the menu
            // cannot reach keeps this loop running until Play times out.
            while (Field<int>(menu, "menuIndex") != index)
                foreach (int f in Press(Field<int>(menu, "menuIndex") < index ? Button.DPadDown : Button.DPadUp)) yield return f;
            foreach (int f in Press(Button.A)) yield return f;
            // Once the pick has started a game, the state is no longer Title and the helper does
            // not wait.
            if (wait && ToolSet.gameState == ToolSet.GameState.Title)
                foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the next menu")) yield return f;
        }

        /// <summary>Play, a mode (0 arcade, 1 endless, 2 wall run, 3 boss rush), a difficulty.</summary>
        static IEnumerable<int> StartGame(int mode, int difficulty, bool trial = true, bool tutorial = false)
        {
            foreach (int f in ToMainMenu(trial)) yield return f;
            // The tutorial flag and step are set before the game starts, so each game begins from
            // the tutorial's first step or with no tutorial.
            ToolSet.SHOWTUTORIAL = tutorial;
            ToolSet.TUTORIALINDEX = 0;
            foreach (int f in Pick(0)) yield return f;
            foreach (int f in Pick(mode)) yield return f;
            foreach (int f in Pick(difficulty)) yield return f;
            // Running must already hold after the difficulty pick. Then up to 300 frames are
            // allowed for the player to be alive.
            Assert.Equal(ToolSet.GameState.Running, ToolSet.gameState);
            foreach (int f in Until(() => TheGame.Player.isAlive, 300, "the player to land")) yield return f;
        }

        static IEnumerable<int> Frames(int count)
        {
            // A one-step script: Frames(5) makes Play return after five drawn frames.
            yield return count;
        }

        [Fact]
        public void ExitFromTheMainMenuEndsTheGame()
        {
            Play(ExitScript());
            // Ended is true only if the game's Run returned within 30 seconds without an
            // exception.
            Assert.True(Ended(30));
        }

        static IEnumerable<int> ExitScript()
        {
            foreach (int f in ToMainMenu()) yield return f;
            // Main menu entry 4 exits. wait is false because no later menu is awaited.
            foreach (int f in Pick(4, false)) yield return f;
        }
    }
}
