/*
 * Checks the game's scoring, experience, lives, level building, boss, special attack, timer and
 * high score rules by driving the real game classes. Every test hands its body to AtTitle, which
 * runs it inside the game through Run and then resets the static ToolSet state, so the tests share
 * one game instance and one global state. Each test sets the ToolSet fields its rule reads, calls
 * the method under test and asserts on the fields and objects it changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Rainbow_Runner;
using Xunit;
using static RainbowRunner.Tests.TheGame;

namespace RainbowRunner.Tests
{
    /// <summary>
    /// The rules the jobs rest on, run in the game between two of its frames (ToolSet is static)
    /// while it stands at the title.
    /// </summary>
    public partial class GameTests
    {
        /// <summary>
        /// Wraps a test body so the shared static state is put back even when an assertion throws.
        /// Without the finally block, a failed test would leave trial mode, player life or game
        /// state altered for the next test.
        /// </summary>
        static void AtTitle(Action rules)
        {
            Run(() =>
            {
                Quit();
                try
                {
                    rules();
                }
                finally
                {
                    // Resets trial mode, kills the player with Die(true) and returns to the title,
                    // whatever the test body changed.
                    Guide.SimulateTrialMode = true;
                    TheGame.Player.Die(true);
                    ToolSet.gameState = ToolSet.GameState.Title;
                }
            });
        }

        /// <summary>
        /// A single frame of 16 milliseconds with zero total time, passed to Update calls that need
        /// a GameTime.
        /// </summary>
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));

        /// <summary>
        /// Builds 40 level blocks for a mode and difficulty and returns the points they wrote into
        /// the shared array. Mode and difficulty must be set first, because LevelBlock reads them
        /// from ToolSet.
        /// </summary>
        static Point[] BuildBlocks(ToolSet.GameType mode, ToolSet.Difficulty difficulty)
        {
            ToolSet.GAMETYPE = mode;
            ToolSet.DIFFICULTY = difficulty;
            // LevelBlockCount is reset so the blocks fill the array from the start. Only its first
            // LevelBlockCount entries are returned.
            ToolSet.LevelBlockCount = 0;
            // Room for up to 13 points per block over 40 blocks, 520 entries in all.
            Point[] order = new Point[13 * 40];
            for (int i = 1; i <= 40; i++)
                new LevelBlock(order, i, 14, 10);
            return order.Take(ToolSet.LevelBlockCount).ToArray();
        }

        [Fact]
        public void LevelBlocksHoldTheEnemiesOfTheirDifficultyAndMode()
        {
            AtTitle(() =>
            {
                Point[] wallRun = BuildBlocks(ToolSet.GameType.WALLRUN, ToolSet.Difficulty.BEGINNER);
                // In wall run at beginner, every point has X of 0 and Y modulo BLOCKSIZE between 0
                // and 7.
                Assert.All(wallRun, p => Assert.Equal(0, p.X));
                Assert.All(wallRun, p => Assert.InRange(p.Y % ToolSet.BLOCKSIZE, 0, 7));

                Point[] beginner = BuildBlocks(ToolSet.GameType.ARCADE, ToolSet.Difficulty.BEGINNER);
                Assert.All(beginner, p => Assert.Contains(p.X, new[] { 0, 2, 3 }));
                // Between 2 and 4 points per block on average over the 40 blocks, so 80 to 160 in
                // all.
                Assert.InRange(beginner.Length, 2 * 40, 4 * 40);

                Point[] normal = BuildBlocks(ToolSet.GameType.ARCADE, ToolSet.Difficulty.NORMAL);
                Assert.All(normal, p => Assert.InRange(p.X, 0, 5));
                Assert.Contains(normal, p => p.X == 4); // rockets come from normal on

                Point[] hardWalls = BuildBlocks(ToolSet.GameType.WALLRUN, ToolSet.Difficulty.RIDICULOUS);
                Assert.All(hardWalls, p => Assert.InRange(p.X, 0, 1));
                // Ridiculous wall run only uses X values 0 and 1, and has more points with X of 0
                // than arcade at normal.
                Assert.True(hardWalls.Count(p => p.X == 0) > normal.Count(p => p.X == 0));
            });
        }

        [Fact]
        public void DestroyedEnemiesAndHitsScoreAndGiveExperiencePerModeAndDifficulty()
        {
            AtTitle(() =>
            {
                ToolSet.GAMETYPE = ToolSet.GameType.ARCADE;
                ToolSet.DIFFICULTY = ToolSet.Difficulty.BEGINNER;
                ToolSet.SCORE_ACTUAL = 0;
                ToolSet.PARAM_EXP = 0;
                // At combo level 2 the score multiplier is 3, so the Cat adds 3 × 16257 and 100
                // experience.
                ToolSet.PARAM_LEVEL = 2;
                new Enemy(ToolSet.EnemyType.Cat).Destroy(false);
                Assert.Equal(3 * 16257UL, ToolSet.SCORE_ACTUAL);
                Assert.Equal(100, ToolSet.PARAM_EXP);

                ToolSet.PARAM_LIVES = 3;
                // A UFO also adds a life: 3 lives become 4 and the life-up notice is raised.
                new Enemy(ToolSet.EnemyType.UFO).Destroy(false);
                Assert.Equal(3 * 16257UL + 3 * 31741UL, ToolSet.SCORE_ACTUAL);
                Assert.Equal(4, ToolSet.PARAM_LIVES);
                Assert.True(ToolSet.ShowLifeUp);

                ToolSet.DIFFICULTY = ToolSet.Difficulty.NORMAL;
                ToolSet.PARAM_EXP = 900;
                // At NORMAL each Bird adds 50 experience, 900 to 950, then 950 to 1000.
                new Enemy(ToolSet.EnemyType.Bird).Destroy(false);
                Assert.Equal(950, ToolSet.PARAM_EXP);
                new Enemy(ToolSet.EnemyType.Bird).Destroy(false);
                Assert.Equal(1000, ToolSet.PARAM_EXP);

                ToolSet.GAMETYPE = ToolSet.GameType.WALLRUN;
                ToolSet.SCORE_ACTUAL = 0;
                // Wall run scores 100 for a wall. In boss rush, destroying a Cart leaves the score
                // at 100.
                new Enemy(ToolSet.EnemyType.Wall).Destroy(false);
                Assert.Equal(100UL, ToolSet.SCORE_ACTUAL);
                ToolSet.GAMETYPE = ToolSet.GameType.BOSSRUSH;
                new Enemy(ToolSet.EnemyType.Cart).Destroy(false);
                Assert.Equal(100UL, ToolSet.SCORE_ACTUAL);

                ToolSet.GAMETYPE = ToolSet.GameType.ARCADE;
                ToolSet.PARAM_LEVEL = 0;
                ToolSet.PARAM_EXP = 0;
                // Takes the first bullet from the player's private bulletList through Field, so
                // the real bullet logic is tested.
                Bullet bullet = Field<Bullet[]>(TheGame.Player, "bulletList")[0];
                Enemy cart = new Enemy(ToolSet.EnemyType.Cart);
                // The second argument of Set is the enemy's colour, here 1.
                cart.Set(0, 1);
                bullet.isActive = true;
                bullet.HitEnemy(cart);
                // The hit leaves the Cart with 200 HP, uses up the bullet and gives 50 experience
                // at combo level 0.
                Assert.Equal(200, cart.HP);
                Assert.False(bullet.isActive);
                Assert.Equal(50, ToolSet.PARAM_EXP);

                Boss boss = new Boss();
                boss.Initialize(0);
                boss.Release();
                // Before beenIntroduced is set, a hit on the boss does no damage.
                bullet.HitBoss(boss);
                Assert.Equal(boss.MAXHP, boss.HP);
                boss.beenIntroduced = true;
                ToolSet.SCORE_ACTUAL = 0;
                bullet.HitBoss(boss);
                // Once introduced, the boss loses the bullet's DMG and the score gains 1281 at
                // combo level 0.
                Assert.Equal(boss.MAXHP - bullet.DMG, boss.HP);
                Assert.Equal(1281UL, ToolSet.SCORE_ACTUAL);
            });
        }

        [Fact]
        public void ThePlayerDestroysEnemiesOfItsColourOrWhiteAndDiesOnOthers()
        {
            AtTitle(() =>
            {
                ToolSet.GAMETYPE = ToolSet.GameType.ARCADE;
                Level level = new Level(TheGame.DrawManager);
                Player player = TheGame.Player;
                player.Spawn();
                player.isAlive = true;
                // Player bounds (290..310, 480..570) overlap the cart bounds set below (250..470,
                // 450..570), so CheckCollision always sees a contact.
                player.position = new Vector2(300, ToolSet.FloorPoint);
                player.bounds = new Rectangle(290, 480, 20, 90);
                ToolSet.PARAM_LIVES = 5;
                Enemy cart = level.enemyList[1];

                // Colour 2 matches the player's colorIndex, and colour 0 is the other colour the
                // player may touch. Both destroy the cart and leave the player alive.
                foreach (int colour in new[] { 2, 0 })
                {
                    cart.Set(0, colour);
                    cart.Release();
                    cart.bounds = new Rectangle(250, 450, 220, 120);
                    player.colorIndex = 2;
                    player.CheckCollision(level);
                    Assert.False(cart.isActive);
                    Assert.True(player.isAlive);
                }

                // Colour 3 matches neither, so the contact kills the player. A life is lost (5 to
                // 4), and combo level and experience drop to 0 with the level-down notice.
                cart.Set(0, 3);
                cart.Release();
                cart.bounds = new Rectangle(250, 450, 220, 120);
                ToolSet.PARAM_LEVEL = 2;
                ToolSet.PARAM_EXP = 500;
                player.CheckCollision(level);
                Assert.False(player.isAlive);
                Assert.Equal(4, ToolSet.PARAM_LIVES);
                Assert.Equal(0, ToolSet.PARAM_LEVEL);
                Assert.Equal(0, ToolSet.PARAM_EXP);
                Assert.True(ToolSet.ShowLevelDown);

                // In boss rush, Die(false) costs no life. Instead it adds a 30 second penalty,
                // shown as "+ 0:30".
                ToolSet.GAMETYPE = ToolSet.GameType.BOSSRUSH;
                ToolSet.PENALTY_DISPLAYER = 0;
                player.isAlive = true;
                player.Die(false);
                Assert.Equal(4, ToolSet.PARAM_LIVES);
                Assert.Equal(30UL, ToolSet.PENALTY_DISPLAYER);
                Assert.Equal("+ 0:30", ToolSet.PENALTY_STRING.ToString());
            });
        }

        [Fact]
        public void TheComboLevelRisesWithEachThousandExperienceUpToThree()
        {
            AtTitle(() =>
            {
                ToolSet.GAMETYPE = ToolSet.GameType.ENDLESS;
                Player player = TheGame.Player;
                player.Spawn();
                ToolSet.PARAM_LEVEL = 0;
                // 1050 experience at level 0 gives level 1 on the next Update, with 1000 taken off
                // to leave 50.
                ToolSet.PARAM_EXP = 1050;
                player.Update(frame);
                Assert.Equal(1, ToolSet.PARAM_LEVEL);
                Assert.Equal(50, ToolSet.PARAM_EXP);
                Assert.True(ToolSet.ShowLevelUp);
                // At level 3 the level does not rise, and Update sets experience to 1000, although
                // only 50 was left.
                ToolSet.PARAM_LEVEL = 3;
                player.Update(frame);
                Assert.Equal(3, ToolSet.PARAM_LEVEL);
                Assert.Equal(1000, ToolSet.PARAM_EXP);

                // In wall run, 1200 experience gives no level on Update.
                ToolSet.GAMETYPE = ToolSet.GameType.WALLRUN;
                ToolSet.PARAM_LEVEL = 0;
                ToolSet.PARAM_EXP = 1200;
                player.Update(frame);
                Assert.Equal(0, ToolSet.PARAM_LEVEL);
            });
        }

        [Fact]
        public void ALifeComesWithEachThresholdOfScoreOfTheDifficultyUpToTheMaximum()
        {
            AtTitle(() =>
            {
                ToolSet.GAMETYPE = ToolSet.GameType.ARCADE;
                Level level = new Level(TheGame.DrawManager);
                // SetStage sets LIFEUPTHRESHOLD from the difficulty, taken here as enum values 0
                // to 4. The last loop pass leaves the difficulty at 4, so the threshold is
                // 8,000,000.
                ulong[] thresholds = { 1500000, 2000000, 6000000, 7000000, 8000000 };
                for (int d = 0; d < thresholds.Length; d++)
                {
                    ToolSet.DIFFICULTY = (ToolSet.Difficulty)d;
                    level.SetStage();
                    Assert.Equal(thresholds[d], ToolSet.LIFEUPTHRESHOLD);
                }

                ToolSet.gameState = ToolSet.GameState.Running;
                ToolSet.PARAM_LIVES = 5;
                // Reaching the 8,000,000 threshold gives one life on Update. A second Update with
                // the same score gives none, so each threshold pays only once.
                ToolSet.SCORE_ACTUAL = 8000000;
                level.Update(frame);
                Assert.Equal(6, ToolSet.PARAM_LIVES);
                level.Update(frame);
                Assert.Equal(6, ToolSet.PARAM_LIVES);
                // At three thresholds, two more Updates bring the lives to PARAM_MAXLIVES. At four
                // thresholds the lives stay there.
                ToolSet.SCORE_ACTUAL = 3 * 8000000;
                level.Update(frame);
                level.Update(frame);
                Assert.Equal(ToolSet.PARAM_MAXLIVES, ToolSet.PARAM_LIVES);
                ToolSet.SCORE_ACTUAL = 4 * 8000000;
                level.Update(frame);
                Assert.Equal(ToolSet.PARAM_MAXLIVES, ToolSet.PARAM_LIVES);
            });
        }

        [Fact]
        public void BossesTakeTheirHealthFromTheDifficultyAndComeAtTheEndOfTheStageOrAtOnceInBossRush()
        {
            AtTitle(() =>
            {
                Boss boss = new Boss();
                // Rows are boss indices 0 to 3 and columns are difficulties 0 to 4. Release sets
                // HP, which must equal MAXHP.
                float[,] health = { { 40000, 40000, 45000, 45000, 45000 }, { 50000, 55000, 65000, 65000, 65000 },
                                    { 40000, 45000, 53000, 53000, 53000 }, { 50000, 50000, 57000, 57000, 57000 } };
                for (int b = 0; b < 4; b++)
                    for (int d = 0; d < 5; d++)
                    {
                        ToolSet.DIFFICULTY = (ToolSet.Difficulty)d;
                        boss.Initialize(b);
                        boss.Release();
                        Assert.Equal(health[b, d], boss.HP);
                        Assert.Equal(boss.HP, boss.MAXHP);
                    }

                ToolSet.GAMETYPE = ToolSet.GameType.ARCADE;
                Level level = new Level(TheGame.DrawManager);
                level.SetStage();
                // In arcade the boss is released after 32 × 500 × BLOCKSIZE, the end of the stage.
                // Boss rush uses 500.
                Assert.Equal(32 * 500 * ToolSet.BLOCKSIZE, level.boss.releaseTime);
                ToolSet.GAMETYPE = ToolSet.GameType.BOSSRUSH;
                level.SetStage();
                Assert.Equal(500, level.boss.releaseTime);
            });
        }

        [Fact]
        public void SpecialAttacksFireTheirPatternsAndTheSkullWallLeavesASafeRectangle()
        {
            AtTitle(() =>
            {
                SpecialAttack spiral = new SpecialAttack(SpecialAttack.SPATTACKTYPE.BulletSpiral);
                // One spiral activation fires 8 bullets in the given colour, in pairs with
                // opposite velocities.
                spiral.Activate(3);
                BulletEnemy[] bullets = ToolSet.bossBulletSpecialArray;
                Assert.Equal(8, bullets.Count(b => b.isActive));
                Assert.All(bullets.Take(8), b => Assert.Equal(3, b.colorIndex));
                for (int i = 0; i < 8; i += 2)
                    Assert.Equal(bullets[i].velocity, -bullets[i + 1].velocity);
                // Six more activations add 8 each, 56 in all, and Deactivate clears every bullet
                // in the special array.
                for (int i = 1; i < 7; i++)
                    spiral.Activate(3);
                Assert.Equal(56, bullets.Count(b => b.isActive));
                spiral.Deactivate();
                Assert.DoesNotContain(bullets, b => b.isActive);

                SpecialAttack rain = new SpecialAttack(SpecialAttack.SPATTACKTYPE.BulletRain);
                // Rain at colour 2 fires 10 bullets with negative Y velocity, which moves them up
                // the screen in XNA coordinates.
                rain.Activate(2);
                Assert.Equal(10, bullets.Count(b => b.isActive));
                Assert.All(bullets.Take(10), b => Assert.True(b.velocity.Y < 0));
                rain.Deactivate();

                // The wave is checked at EASY. Its first activation fires 8 bullets without the
                // skull wall.
                ToolSet.DIFFICULTY = ToolSet.Difficulty.EASY;
                SpecialAttack wave = new SpecialAttack(SpecialAttack.SPATTACKTYPE.BulletWave);
                wave.Activate(1);
                Assert.Equal(8, bullets.Count(b => b.isActive));
                Assert.False(ToolSet.SkullWallActive);
                // With attackSwitch set, activating again turns the skull wall on. Its corners are
                // the wave's left and right bounds and heights 410 and 610, divided by 1280 and
                // 720 to give fractions of the screen.
                wave.attackSwitch = true;
                wave.Activate(1);
                Assert.True(ToolSet.SkullWallActive);
                Assert.Equal(new Vector2(wave.bounds.Left / 1280f, 410 / 720f), ToolSet.SkullWallStart);
                Assert.Equal(new Vector2(wave.bounds.Right / 1280f, 610 / 720f), ToolSet.SkullWallEnd);
                // Deactivate turns the wall off and clears the bullets.
                wave.Deactivate();
                Assert.False(ToolSet.SkullWallActive);
                Assert.DoesNotContain(bullets, b => b.isActive);
            });
        }

        [Fact]
        public void TheTimerAndPenaltyShowMinutesAndSecondsAndHours()
        {
            AtTitle(() =>
            {
                // Below an hour the time shows as minutes padded to two characters and two-digit
                // seconds. From 3600 seconds hours are added, so 36001 seconds is 10 hours, 0
                // minutes, 1 second.
                string[] times = { " 0:32", " 1:40", "59:59", " 1:00:00", "10:00:01" };
                ulong[] seconds = { 32, 100, 3599, 3600, 36001 };
                for (int i = 0; i < times.Length; i++)
                {
                    ToolSet.TIME_DISPLAYER = seconds[i];
                    Assert.Equal(times[i], ToolSet.TIMER_STRING.ToString());
                }
                ToolSet.PENALTY_DISPLAYER = 90;
                Assert.Equal("+ 1:30", ToolSet.PENALTY_STRING.ToString());
                // Both displayers are reset to 0 here, because AtTitle does not reset them.
                ToolSet.PENALTY_DISPLAYER = 0;
                ToolSet.TIME_DISPLAYER = 0;
            });
        }

        [Fact]
        public void AScorePlacesInTheTableTakesItsInitialsAndBossRushCountsOnlyWhenBeaten()
        {
            AtTitle(() =>
            {
                // Trial mode is turned off and data marked loaded here. Later in this test, with
                // trial mode back on, CheckHighScore does not enter input mode.
                Guide.SimulateTrialMode = false;
                ToolSet.DataLoaded = true;
                HighScoreTable table = new HighScoreTable();
                ToolSet.GAMETYPE = ToolSet.GameType.ARCADE;
                ToolSet.DIFFICULTY = ToolSet.Difficulty.NORMAL;
                ToolSet.SCORE_ACTUAL = 30000000;
                // These three initials indices are stored by SetHighScore as the "H0 " entry
                // asserted below.
                ToolSet.IN1 = 7; ToolSet.IN2 = 26; ToolSet.IN3 = 36;
                table.CheckHighScore();
                Assert.True(table.inputMode);
                table.SetHighScore();
                // 30,000,000 lands at place 5 of its row, and 25,000,000 moves down to place 6.
                Assert.Equal("30000000", table.string_scoreArcade[2][5]);
                Assert.Equal("25000000", table.string_scoreArcade[2][6]);
                Assert.Equal("H0 ", Field<HighScoreData>(table, "highScoreData").initials_Arcade[2][5]);

                table = new HighScoreTable();
                ToolSet.GAMETYPE = ToolSet.GameType.BOSSRUSH;
                ToolSet.SCORE_ACTUAL = 1000;
                // A boss rush score enters the table only once GAMEBEATEN is set. Unbeaten,
                // CheckHighScore does not enter input mode.
                ToolSet.GAMEBEATEN = false;
                table.CheckHighScore();
                Assert.False(table.inputMode);
                ToolSet.GAMEBEATEN = true;
                table.CheckHighScore();
                Assert.True(table.inputMode);
                table.SetHighScore();
                // The boss rush score is a time: 1000 seconds shows as 16:40 and takes place 0
                // ahead of 19:00.
                Assert.Equal("16:40", table.string_scoreBossRush[2][0]);
                Assert.Equal("19:00", table.string_scoreBossRush[2][1]);

                Guide.SimulateTrialMode = true;
                table = new HighScoreTable();
                table.CheckHighScore();
                Assert.False(table.inputMode);
                // GAMEBEATEN and the score are reset here, because AtTitle does not reset them.
                ToolSet.GAMEBEATEN = false;
                ToolSet.SCORE_ACTUAL = 0;
            });
        }
    }
}
