using System;
using System.Collections.Generic;
using System.Linq;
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
            Play(PressStartScript());
        }

        [Fact]
        public void MainMenuMovesWithDPadAndStickPicksWithAAndGoesBackWithB()
        {
            Play(MainMenuScript());
        }

        static IEnumerable<int> MainMenuScript()
        {
            foreach (int f in ToMainMenu()) yield return f;
            Menu menu = TheGame.Menu;
            foreach (int f in Press(Button.DPadDown)) yield return f;
            Assert.Equal(1, Field<int>(menu, "menuIndex"));
            SetAxis(Axis.LeftY, -32000);
            yield return 3;
            SetAxis(Axis.LeftY, 0);
            yield return 3;
            Assert.Equal(0, Field<int>(menu, "menuIndex"));
            foreach (int f in Press(Button.A)) yield return f;
            Assert.Equal(1, Field<int>(menu, "screenIndex"));
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 600, "the play menu")) yield return f;
            foreach (int f in Press(Button.B)) yield return f;
            Assert.Equal(0, Field<int>(menu, "screenIndex"));
        }

        [Fact]
        public void OptionsToggleGameplayChangeControlsAndVolumeAndAreSavedInTheFullGame()
        {
            Play(OptionsScript());
            Assert.Contains("<OPTION_SOUTHPAW>true</OPTION_SOUTHPAW>", System.IO.File.ReadAllText(SaveFile));
        }

        static IEnumerable<int> OptionsScript()
        {
            foreach (int f in ToMainMenu(trial: false)) yield return f;
            Menu menu = TheGame.Menu;
            ToolSet.SHOWTUTORIAL = false;
            foreach (int f in Pick(3)) yield return f;
            foreach (int f in Pick(0)) yield return f;
            Assert.Equal(4, Field<int>(menu, "screenIndex"));
            foreach (int f in Pick(0, false)) yield return f;
            Assert.False(ToolSet.OPTION_VIBRATION);
            Assert.True(ToolSet.vibrationTimer > 0);
            foreach (int f in Pick(1, false)) yield return f;
            Assert.False(ToolSet.OPTION_SHAKING);
            Assert.True(ToolSet.shakeTimer > 0);
            foreach (int f in Press(Button.B)) yield return f;
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the options menu")) yield return f;
            foreach (int f in Pick(1)) yield return f;
            Assert.Equal(5, Field<int>(menu, "screenIndex"));
            foreach (int f in Press(Button.DPadRight)) yield return f;
            Assert.Equal(2, ToolSet.OPTION_CONTROLTYPE);
            foreach (int f in Pick(1, false)) yield return f;
            Assert.True(ToolSet.OPTION_SOUTHPAW);
            foreach (int f in Press(Button.B)) yield return f;
            Assert.True(ToolSet.SHOWTUTORIAL);
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the options menu")) yield return f;
            foreach (int f in Pick(2)) yield return f;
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
            yield return 2;
        }

        [Fact]
        public void ArcadeBuildsTheStageReleasesEnemiesAndThePlayerRunsJumpsShootsAndMatchesColours()
        {
            Play(ArcadeScript(), 120);
        }

        static readonly Button[] colourButtons = { Button.A, Button.X, Button.Y, Button.B, Button.A };

        static IEnumerable<int> ArcadeScript()
        {
            foreach (int f in StartGame(0, 0)) yield return f;
            Player player = TheGame.Player;
            Assert.Equal(ToolSet.GameType.ARCADE, ToolSet.GAMETYPE);
            Assert.Equal(ToolSet.Difficulty.BEGINNER, ToolSet.DIFFICULTY);
            Assert.True(ToolSet.LevelBlockCount > 0);
            Assert.Equal(ToolSet.PARAM_MAXLIVES - 2, ToolSet.PARAM_LIVES);
            Assert.Equal((30 + 2) * 500 * ToolSet.BLOCKSIZE, ToolSet.LEVEL.boss.releaseTime);

            float x = player.position.X;
            SetAxis(Axis.LeftX, 32000);
            yield return 10;
            SetAxis(Axis.LeftX, 0);
            Assert.True(player.position.X > x);
            SetButton(Button.RightShoulder, true);
            yield return 5;
            Assert.True(player.position.Y < ToolSet.FloorPoint);
            SetButton(Button.RightShoulder, false);
            SetAxis(Axis.RightX, 32000);
            yield return 3;
            Assert.Contains(Field<Bullet[]>(player, "bulletList"), b => b.isActive);
            SetAxis(Axis.RightX, 0);

            Enemy wall = null;
            foreach (int f in Until(() => (wall = ToolSet.LEVEL.enemyList.FirstOrDefault(e => e.isActive && e.TypeIndex == 0)) != null, 1200, "a wall")) yield return f;
            foreach (int f in Press(colourButtons[wall.colorIndex])) yield return f;
            Assert.True(wall.colorIndex == player.colorIndex, "wall " + wall.colorIndex + " player " + player.colorIndex + " scheme " + ToolSet.OPTION_CONTROLTYPE + " " + Field<Microsoft.Xna.Framework.Input.Buttons>(player, "button_Green"));
            ulong score = ToolSet.SCORE_ACTUAL;
            foreach (int f in Until(() => !wall.isActive, 600, "the wall to pass")) yield return f;
            Assert.True(ToolSet.SCORE_ACTUAL > score);

            int lives = ToolSet.PARAM_LIVES;
            foreach (int f in Until(() => (wall = ToolSet.LEVEL.enemyList.FirstOrDefault(e => e.isActive && e.TypeIndex == 0)) != null, 1200, "a wall")) yield return f;
            foreach (int f in Press(colourButtons[wall.colorIndex % 4 + 1])) yield return f;
            foreach (int f in Until(() => !wall.isActive || ToolSet.PARAM_LIVES < lives, 600, "the wall to pass")) yield return f;
            Assert.Equal(lives - 1, ToolSet.PARAM_LIVES);
        }

        // ---- helpers: the way a player gets somewhere ----

        static IEnumerable<int> PressStartScript()
        {
            Menu menu = TheGame.Menu;
            foreach (int f in Until(() => Field<bool>(menu, "pressStartDraw") && Field<int>(menu, "pressStartDelay") == 0, 900, "press start")) yield return f;
            Assert.False(Field<bool>(menu, "gameBegun"));
            foreach (int f in Press(Button.Start)) yield return f;
            Assert.True(Field<bool>(menu, "gameBegun"));
            Assert.Equal(0, SoundManager.bGmIndex);
            Assert.True(SoundManager.bgm.IsPlaying);
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the main menu")) yield return f;
        }

        /// <summary>To the main menu, ready for input: from the start, or as quitting a game does.</summary>
        static IEnumerable<int> ToMainMenu(bool trial = true)
        {
            Guide.SimulateTrialMode = trial;
            ToolSet.OPTION_CONTROLTYPE = 1;
            ToolSet.OPTION_SOUTHPAW = false;
            ToolSet.OPTION_VIBRATION = true;
            ToolSet.OPTION_SHAKING = true;
            Menu menu = TheGame.Menu;
            if (!Field<bool>(menu, "gameBegun"))
            {
                foreach (int f in PressStartScript()) yield return f;
                yield break;
            }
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
            yield return 2;
            foreach (int f in Press(Button.A)) yield return f;
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the main menu")) yield return f;
        }

        /// <summary>Moves the pointer to a menu entry and picks it.</summary>
        static IEnumerable<int> Pick(int index, bool wait = true)
        {
            Menu menu = TheGame.Menu;
            while (Field<int>(menu, "menuIndex") != index)
                foreach (int f in Press(Field<int>(menu, "menuIndex") < index ? Button.DPadDown : Button.DPadUp)) yield return f;
            foreach (int f in Press(Button.A)) yield return f;
            if (wait && ToolSet.gameState == ToolSet.GameState.Title)
                foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the next menu")) yield return f;
        }

        /// <summary>Play, a mode (0 arcade, 1 endless, 2 wall run, 3 boss rush), a difficulty.</summary>
        static IEnumerable<int> StartGame(int mode, int difficulty, bool trial = true, bool tutorial = false)
        {
            foreach (int f in ToMainMenu(trial)) yield return f;
            ToolSet.SHOWTUTORIAL = tutorial;
            foreach (int f in Pick(0)) yield return f;
            foreach (int f in Pick(mode)) yield return f;
            foreach (int f in Pick(difficulty)) yield return f;
            Assert.Equal(ToolSet.GameState.Running, ToolSet.gameState);
            foreach (int f in Until(() => TheGame.Player.isAlive, 300, "the player to land")) yield return f;
        }

        static IEnumerable<int> Frames(int count)
        {
            yield return count;
        }

        [Fact]
        public void ExitFromTheMainMenuEndsTheGame()
        {
            Play(ExitScript());
            Assert.True(Ended(30));
        }

        static IEnumerable<int> ExitScript()
        {
            foreach (int f in ToMainMenu()) yield return f;
            foreach (int f in Pick(4, false)) yield return f;
        }
    }
}
