/*
 * Runs one play session for every game mode: it owns the enemy pool, the boss, the parallax
 * backgrounds and the drifting dust, and draws the heads-up display. The single millisecond clock
 * releaseTimer ties it together. SetStage rewinds it and builds a spawn order into ORDERARRAY.
 * UpdateQueue turns each order slot into a timed enemy, and Update releases queued enemies and the
 * boss once the clock passes their release times. ResetAll and SetStage must run before Update for
 * a stage to spawn anything, because UpdateQueue only runs after SetStage sets beenSet. Drawing is
 * split by colour (DrawWhite, DrawBlue, DrawYellow, DrawRed, DrawGreen), so the caller decides how
 * enemy and boss layers stack; DrawText draws the overlay.
 */
namespace Rainbow_Runner
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.GamerServices;

    internal class Level
    {
        /// <summary>
        /// Counts how many life-up score thresholds have been passed; Update compares the score
        /// against (LIFEUPINDEX + 1) times ToolSet.LIFEUPTHRESHOLD, and ResetAll sets it back to
        /// zero.
        /// </summary>
        private int LIFEUPINDEX;

        public Background[] bgList;
        /// <summary>
        /// A single boss instance is reused across stages; SetStage re-initialises it with
        /// bossIndex rather than creating a new one.
        /// </summary>
        public Boss boss;
        /// <summary>
        /// Set true at the end of SetStage and false just before an arcade or boss-rush stage
        /// advance; Update only calls UpdateQueue while it is true.
        /// </summary>
        private bool beenSet;
        private int blockCount;
        /// <summary>
        /// Per-stage values handed to BuildLevel as its blockMax and blockModMax arguments; arcade
        /// stages all use 14 and 10.
        /// </summary>
        private int blockLimit1;
        private int blockLimit2;
        public LevelBlock[] blockList;
        /// <summary>
        /// Four greys whose alpha equals their colour channels, ranging from faint (g1, panel and
        /// box backgrounds) to bright (g4, highlighted button labels); g3 is used for filled bars.
        /// </summary>
        private Color color_g1 = new Color(0.25f, 0.25f, 0.25f, 0.25f);
        private Color color_g2 = new Color(0.4f, 0.4f, 0.4f, 0.4f);
        private Color color_g3 = new Color(0.45f, 0.45f, 0.45f, 0.45f);
        private Color color_g4 = new Color(0.8f, 0.8f, 0.8f, 0.8f);
        /// <summary>
        /// Number of dust motes found active during the last unpaused UpdateBG call.
        /// </summary>
        private int DCOUNT;
        public Stardust[] dustList;
        /// <summary>
        /// Frame counter that throttles dust launches in UpdateBG to one attempt every third
        /// unpaused call.
        /// </summary>
        private int dustTimer;
        private DrawManager drawManager;
        public Enemy[] enemyList;
        /// <summary>
        /// Copies of each of the six enemy types kept in the pool; the pool size is this times six.
        /// </summary>
        private int enemyQueueCount = 6;
        private Rectangle expBar;
        private Rectangle expBox;
        /// <summary>
        /// Three combo-level boxes; Load places them 119 and 238 pixels apart, and DrawText fills
        /// one per combo level reached.
        /// </summary>
        private Rectangle expCounterBox0;
        private Rectangle expCounterBox1;
        private Rectangle expCounterBox2;
        /// <summary>
        /// Width in pixels of the experience fill bar, recomputed every Update from
        /// ToolSet.PARAM_EXP.
        /// </summary>
        private int expDisplay;
        public bool gameOverMode = false;
        /// <summary>
        /// Current width in pixels of the boss health fill; it grows from zero during the boss
        /// intro, then tracks the boss's HP.
        /// </summary>
        private int healthDisplay;
        private Rectangle healthBar;
        private Rectangle healthBox;
        /// <summary>
        /// Set once CheckMusic has asked SoundManager to check the background track; SetStage
        /// clears it so each stage checks again.
        /// </summary>
        public bool musicChecked = false;
        private int musicDelay;
        /// <summary>
        /// Spawn order: for each slot, X is matched against an enemy's TypeIndex and Y is the
        /// release step in half-second units. BuildLevel reallocates it at 13 points per block.
        /// </summary>
        public Point[] ORDERARRAY;
        /// <summary>
        /// Stage clock in milliseconds, advanced by Update. It can start negative (-32500 with the
        /// tutorial, -2000 on later stages) to delay spawns, which are timed from zero.
        /// </summary>
        private int releaseTimer;
        /// <summary>
        /// Block count used for endless and wall-run stages, and the multiplier in the rebuild
        /// interval check in Update.
        /// </summary>
        private int repeatSize = 10;

        /// <summary>
        /// Number of order slots already turned into queued enemies; UpdateQueue stops assigning
        /// once it reaches ToolSet.LevelBlockCount.
        /// </summary>
        public int SPAWNINDEX;
        /// <summary>
        /// One flag per order slot, set when that slot has been given to an enemy so the slot is
        /// never queued twice.
        /// </summary>
        public bool[] SPAWNEDLIST;
        /// <summary>
        /// Extra half-second steps added to every enemy release time in UpdateQueue; with 2, a slot
        /// with Y = 0 releases at 1000 ms.
        /// </summary>
        private int spawnDelay = 2;
        /// <summary>
        /// Which boss SetStage initialises. Arcade mode starts it at the stage number and boss rush
        /// at zero; both advance it by one per defeated boss.
        /// </summary>
        private int bossIndex;
        /// <summary>
        /// Milliseconds accumulated toward the next whole second of boss-rush time.
        /// </summary>
        private int bossRushTimer;

        /// <summary>
        /// Construction order matters: enemyList and boss must exist before the closing ResetAll
        /// call, which destroys active enemies and the boss. Textures are attached later by Load.
        /// </summary>
        public Level(DrawManager drawManager)
        {
            this.drawManager = drawManager;
            this.ORDERARRAY = new Point[200];
            // The dust pool is split into three equal runs for layers 0, 1 and 2, using integer
            // division. With 100 motes, 100/3 = 33 and 200/3 = 66, so indices 0-32, 33-65 and
            // 66-99 are used; the last run absorbs the remainder.
            this.dustList = new Stardust[ToolSet.pixelDustCount];
            for (int i = 0; i < (ToolSet.pixelDustCount / 3); i++)
            {
                this.dustList[i] = new Stardust(i, 0);
            }
            for (int j = ToolSet.pixelDustCount / 3; j < ((2 * ToolSet.pixelDustCount) / 3); j++)
            {
                this.dustList[j] = new Stardust(j, 1);
            }
            for (int k = (2 * ToolSet.pixelDustCount) / 3; k < ToolSet.pixelDustCount; k++)
            {
                this.dustList[k] = new Stardust(k, 2);
            }
            // The pool is interleaved by type: index m*6 + k holds copy m of type k, in the order
            // Wall, Cart, Cat, Rocket, Bird, UFO. With six copies that gives 36 enemies.
            this.enemyList = new Enemy[this.enemyQueueCount * 6];
            for (int m = 0; m < this.enemyQueueCount; m++)
            {
                this.enemyList[m * 6] = new Enemy(ToolSet.EnemyType.Wall);
                this.enemyList[1 + (m * 6)] = new Enemy(ToolSet.EnemyType.Cart);
                this.enemyList[2 + (m * 6)] = new Enemy(ToolSet.EnemyType.Cat);
                this.enemyList[3 + (m * 6)] = new Enemy(ToolSet.EnemyType.Rocket);
                this.enemyList[4 + (m * 6)] = new Enemy(ToolSet.EnemyType.Bird);
                this.enemyList[5 + (m * 6)] = new Enemy(ToolSet.EnemyType.UFO);
            }
            this.boss = new Boss();
            // Index order is draw order: DrawBackground paints sky1 first and city6 last,
            // interleaving particle layers 0, 1 and 2 between them.
            this.bgList = new Background[3];
            this.bgList[2] = new Background("city6", 18f);
            this.bgList[1] = new Background("city5", 10f);
            this.bgList[0] = new Background("sky1", 5f);
            this.ResetAll(0);
        }

        /// <summary>
        /// Counts whole seconds for the boss-rush timer. Once more than 1000 ms have gathered, the
        /// counter resets to zero rather than subtracting, so the overshoot is dropped. For
        /// example, 16 ms frames reach 1008 after 63 frames, add one second, and lose the extra 8
        /// ms.
        /// </summary>
        public void BossRushTimer(GameTime gameTime)
        {
            this.bossRushTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (this.bossRushTimer > 1000)
            {
                this.bossRushTimer = 0;
                ToolSet.TIME_DISPLAYER++;
            }
        }

        /// <summary>
        /// Allocates ORDERARRAY at 13 points per block and constructs blocks 1 to blockCount, each
        /// given the shared ORDERARRAY, its block number and the two limits. SPAWNEDLIST is then
        /// sized from ToolSet.LevelBlockCount as it stands after the blocks are built, so it
        /// matches the slot count that UpdateQueue iterates.
        /// </summary>
        private void BuildLevel(int blockCount, int blockMax, int blockModMax)
        {
            // Slot 0 is never filled, because blocks are numbered from 1.
            this.blockList = new LevelBlock[blockCount + 1];
            this.ORDERARRAY = new Point[13 * blockCount];
            for (int i = 1; i <= blockCount; i++)
            {
                this.blockList[i] = new LevelBlock(this.ORDERARRAY, i, blockMax, blockModMax);
            }
            this.SPAWNEDLIST = new bool[ToolSet.LevelBlockCount];
            for (int j = 0; j < ToolSet.LevelBlockCount; j++)
            {
                this.SPAWNEDLIST[j] = false;
            }
            this.blockList = null;
        }

        /// <summary>
        /// Checks the background music at most once per stage: when a track exists and musicChecked
        /// is false, it calls SoundManager.CheckBGM with the current index and sets the flag, and
        /// later calls do nothing until SetStage clears it.
        /// </summary>
        public void CheckMusic()
        {
            if (SoundManager.bgm != null && !this.musicChecked)
            {
                if (SoundManager.bgm.IsPaused && (this.releaseTimer > this.musicDelay))
                {
                    SoundManager.CheckBGM(ToolSet.BGMINDEX);
                    this.musicChecked = true;
                }
                else
                {
                    SoundManager.CheckBGM(ToolSet.BGMINDEX);
                    this.musicChecked = true;
                }
            }
        }

        /// <summary>
        /// Paints the three background layers back to front. After each one it draws the non-null
        /// particle systems on the matching layer, so layer-0 particles sit between sky1 and city5,
        /// and so on.
        /// </summary>
        public void DrawBackground(SpriteBatch spriteBatch, GameTime gameTime)
        {
            this.bgList[0].Draw(spriteBatch);
            foreach (ParticleSystem system in ToolSet.ParticleEmitterArray)
            {
                if ((system != null) && (system.layer == 0))
                {
                    system.Draw(spriteBatch, gameTime);
                }
            }
            this.bgList[1].Draw(spriteBatch);
            foreach (ParticleSystem system in ToolSet.ParticleEmitterArray)
            {
                if ((system != null) && (system.layer == 1))
                {
                    system.Draw(spriteBatch, gameTime);
                }
            }
            this.bgList[2].Draw(spriteBatch);
            foreach (ParticleSystem system in ToolSet.ParticleEmitterArray)
            {
                if ((system != null) && (system.layer == 2))
                {
                    system.Draw(spriteBatch, gameTime);
                }
            }
        }

        /// <summary>
        /// Draws only pooled enemies whose colorIndex is 1, then the boss's blue part in boss-rush
        /// or arcade mode; the other colour passes follow the same pattern with their own index.
        /// </summary>
        public void DrawBlue(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < this.enemyList.Length; i++)
            {
                if (this.enemyList[i].colorIndex == 1)
                {
                    this.enemyList[i].Draw(gameTime, spriteBatch);
                }
            }
            if ((ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH) || ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
            {
                this.boss.DrawBlue(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// Colour pass for colorIndex 4.
        /// </summary>
        public void DrawGreen(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < this.enemyList.Length; i++)
            {
                if (this.enemyList[i].colorIndex == 4)
                {
                    this.enemyList[i].Draw(gameTime, spriteBatch);
                }
            }
            if ((ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH) || ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
            {
                this.boss.DrawGreen(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// Colour pass for colorIndex 3.
        /// </summary>
        public void DrawRed(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < this.enemyList.Length; i++)
            {
                if (this.enemyList[i].colorIndex == 3)
                {
                    this.enemyList[i].Draw(gameTime, spriteBatch);
                }
            }
            if ((ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH) || ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
            {
                this.boss.DrawRed(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// Draws the overlay: the tutorial panel while it runs, the boss health bar, the score or
        /// timer, the combo boxes with their fading pop-up text, and the life boxes. It also
        /// decrements ToolSet.ShowLevelTimer once per call, so the pop-up fades at the draw rate.
        /// </summary>
        public void DrawText(SpriteBatch spriteBatch)
        {
            if (ToolSet.SHOWTUTORIAL && (ToolSet.gameState == ToolSet.GameState.Running))
            {
                // The tutorial panel is a 1280 by 200 strip starting 300 pixels above the bottom
                // of the view. Each step's text is placed relative to the title-safe right edge.
                spriteBatch.Draw(ToolSet.healthBarTexture, new Rectangle(0, ToolSet.viewBounds.Bottom - 300, 1280, 200), this.color_g1);
                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "press start to skip", ToolSet.scorePosition, this.color_g2);
                // TUTORIALINDEX is advanced by Update every 6.5 seconds; values outside 0-4 draw
                // only the panel and the skip hint.
                switch (ToolSet.TUTORIALINDEX)
                {
                    case 0:
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, "move with the", new Vector2(ToolSet.titleSafeArea.Right - 750, ToolSet.viewBounds.Bottom - 215), this.color_g2);
                        // Southpaw swaps the sticks, so the movement hint names the right stick
                        // and the aiming hint in case 1 names the left.
                        if (ToolSet.OPTION_SOUTHPAW)
                        {
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[right stick]", new Vector2(ToolSet.titleSafeArea.Right - 380, ToolSet.viewBounds.Bottom - 215), this.color_g4);
                            break;
                        }
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[left stick]", new Vector2(ToolSet.titleSafeArea.Right - 380, ToolSet.viewBounds.Bottom - 215), this.color_g4);
                        break;

                    case 1:
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, "hold the", new Vector2(ToolSet.titleSafeArea.Right - 700, ToolSet.viewBounds.Bottom - 240), this.color_g2);
                        if (ToolSet.OPTION_SOUTHPAW)
                        {
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[left stick]", new Vector2(ToolSet.titleSafeArea.Right - 455, ToolSet.viewBounds.Bottom - 240), this.color_g4);
                        }
                        else
                        {
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[right stick]", new Vector2(ToolSet.titleSafeArea.Right - 455, ToolSet.viewBounds.Bottom - 240), this.color_g4);
                        }
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, "in any direction to shoot", new Vector2(ToolSet.titleSafeArea.Right - 700, ToolSet.viewBounds.Bottom - 190), this.color_g2);
                        break;

                    case 2:
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, "press", new Vector2(ToolSet.titleSafeArea.Right - 700, ToolSet.viewBounds.Bottom - 215), this.color_g2);
                        // Colour-change button labels for control types 1 to 3. Each is tinted
                        // with its colour's components doubled and alpha 1.2, so channels above 1
                        // saturate and the label reads as a bright, fully opaque version of the
                        // colour. Any other control type shows only the word "press".
                        switch (ToolSet.OPTION_CONTROLTYPE)
                        {
                            case 1:
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[A]", new Vector2(ToolSet.titleSafeArea.Right - 450, ToolSet.viewBounds.Bottom - 180), new Color((2f * ToolSet.colorGreen.X), (2f * ToolSet.colorGreen.Y), (2f * ToolSet.colorGreen.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[X]", new Vector2(ToolSet.titleSafeArea.Right - 520, ToolSet.viewBounds.Bottom - 215), new Color((2f * ToolSet.colorBlue.X), (2f * ToolSet.colorBlue.Y), (2f * ToolSet.colorBlue.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[Y]", new Vector2(ToolSet.titleSafeArea.Right - 450, ToolSet.viewBounds.Bottom - 250), new Color((2f * ToolSet.colorYellow.X), (2f * ToolSet.colorYellow.Y), (2f * ToolSet.colorYellow.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[B]", new Vector2(ToolSet.titleSafeArea.Right - 380, ToolSet.viewBounds.Bottom - 215), new Color((2f * ToolSet.colorRed.X), (2f * ToolSet.colorRed.Y), (2f * ToolSet.colorRed.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "to change", new Vector2(ToolSet.titleSafeArea.Right - 280, ToolSet.viewBounds.Bottom - 240), this.color_g2);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "color", new Vector2(ToolSet.titleSafeArea.Right - 200, ToolSet.viewBounds.Bottom - 190), this.color_g2);
                                break;

                            case 2:
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[LT]", new Vector2(ToolSet.titleSafeArea.Right - 510, ToolSet.viewBounds.Bottom - 245), new Color((2f * ToolSet.colorYellow.X), (2f * ToolSet.colorYellow.Y), (2f * ToolSet.colorYellow.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[LB]", new Vector2(ToolSet.titleSafeArea.Right - 530, ToolSet.viewBounds.Bottom - 185), new Color((2f * ToolSet.colorBlue.X), (2f * ToolSet.colorBlue.Y), (2f * ToolSet.colorBlue.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[RT]", new Vector2(ToolSet.titleSafeArea.Right - 400, ToolSet.viewBounds.Bottom - 245), new Color((2f * ToolSet.colorRed.X), (2f * ToolSet.colorRed.Y), (2f * ToolSet.colorRed.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[RB]", new Vector2(ToolSet.titleSafeArea.Right - 380, ToolSet.viewBounds.Bottom - 185), new Color((2f * ToolSet.colorGreen.X), (2f * ToolSet.colorGreen.Y), (2f * ToolSet.colorGreen.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "to change", new Vector2(ToolSet.titleSafeArea.Right - 260, ToolSet.viewBounds.Bottom - 240), this.color_g2);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "color", new Vector2(ToolSet.titleSafeArea.Right - 180, ToolSet.viewBounds.Bottom - 190), this.color_g2);
                                break;

                            case 3:
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[D]", new Vector2(ToolSet.titleSafeArea.Right - 450, ToolSet.viewBounds.Bottom - 180), new Color((2f * ToolSet.colorGreen.X), (2f * ToolSet.colorGreen.Y), (2f * ToolSet.colorGreen.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[L]", new Vector2(ToolSet.titleSafeArea.Right - 520, ToolSet.viewBounds.Bottom - 215), new Color((2f * ToolSet.colorBlue.X), (2f * ToolSet.colorBlue.Y), (2f * ToolSet.colorBlue.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[U]", new Vector2(ToolSet.titleSafeArea.Right - 450, ToolSet.viewBounds.Bottom - 250), new Color((2f * ToolSet.colorYellow.X), (2f * ToolSet.colorYellow.Y), (2f * ToolSet.colorYellow.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[R]", new Vector2(ToolSet.titleSafeArea.Right - 380, ToolSet.viewBounds.Bottom - 215), new Color((2f * ToolSet.colorRed.X), (2f * ToolSet.colorRed.Y), (2f * ToolSet.colorRed.Z), 1.2f));
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "to change", new Vector2(ToolSet.titleSafeArea.Right - 280, ToolSet.viewBounds.Bottom - 240), this.color_g2);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "color", new Vector2(ToolSet.titleSafeArea.Right - 200, ToolSet.viewBounds.Bottom - 190), this.color_g2);
                                break;
                        }
                        break;

                    case 3:
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, "match colors to survive", new Vector2(ToolSet.titleSafeArea.Right - 700, ToolSet.viewBounds.Bottom - 215), this.color_g2);
                        break;

                    case 4:
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, "press", new Vector2(ToolSet.titleSafeArea.Right - 700, ToolSet.viewBounds.Bottom - 215), this.color_g2);
                        // The jump hint uses the opposite buttons to the colour hint: types 1 and
                        // 3 show triggers and bumpers, and type 2 shows the face buttons.
                        switch (ToolSet.OPTION_CONTROLTYPE)
                        {
                            case 1:
                            case 3:
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[LT]", new Vector2(ToolSet.titleSafeArea.Right - 510, ToolSet.viewBounds.Bottom - 245), this.color_g4);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[LB]", new Vector2(ToolSet.titleSafeArea.Right - 530, ToolSet.viewBounds.Bottom - 185), this.color_g4);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[RT]", new Vector2(ToolSet.titleSafeArea.Right - 400, ToolSet.viewBounds.Bottom - 245), this.color_g4);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[RB]", new Vector2(ToolSet.titleSafeArea.Right - 380, ToolSet.viewBounds.Bottom - 185), this.color_g4);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "to jump", new Vector2(ToolSet.titleSafeArea.Right - 260, ToolSet.viewBounds.Bottom - 215), this.color_g2);
                                break;

                            case 2:
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[A]", new Vector2(ToolSet.titleSafeArea.Right - 450, ToolSet.viewBounds.Bottom - 180), this.color_g4);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[X]", new Vector2(ToolSet.titleSafeArea.Right - 520, ToolSet.viewBounds.Bottom - 215), this.color_g4);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[Y]", new Vector2(ToolSet.titleSafeArea.Right - 450, ToolSet.viewBounds.Bottom - 250), this.color_g4);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "[B]", new Vector2(ToolSet.titleSafeArea.Right - 380, ToolSet.viewBounds.Bottom - 215), this.color_g4);
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "to jump", new Vector2(ToolSet.titleSafeArea.Right - 280, ToolSet.viewBounds.Bottom - 215), this.color_g2);
                                break;
                        }
                        break;
                }
            }
            // The boss bar needs all of these: a mode with a boss, no game over, an active boss,
            // and the boss's health-bar flag set. The fill width comes from healthDisplay, which
            // Update computes.
            if ((((ToolSet.GAMETYPE != ToolSet.GameType.ENDLESS) && (ToolSet.GAMETYPE != ToolSet.GameType.WALLRUN)) && (!ToolSet.GAMEOVER && this.boss.isActive)) && this.boss.beenHealthBar)
            {
                spriteBatch.Draw(ToolSet.healthBarTexture, this.healthBox, this.color_g1);
                spriteBatch.Draw(ToolSet.healthBarTexture, this.healthBar, this.color_g3);
                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "BOSS", ToolSet.healthTextPosition, this.color_g3);
            }
            if (!ToolSet.GAMEOVER && !ToolSet.SHOWTUTORIAL)
            {
                // Boss rush shows elapsed time in the score position, plus the penalty text only
                // while the penalty display is positive.
                if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH)
                {
                    spriteBatch.DrawString(ToolSet.spriteFontSmall2, ToolSet.SCORE_DISPLAYSTR, ToolSet.scorePosition, this.color_g2);
                }
                else
                {
                    spriteBatch.DrawString(ToolSet.spriteFontSmall2, ToolSet.TIMER_STRING, ToolSet.scorePosition, this.color_g2);
                    if (ToolSet.PENALTY_DISPLAYER > 0)
                    {
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, ToolSet.PENALTY_STRING, ToolSet.scoreAddPosition, this.color_g2);
                    }
                }
                if (((ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH) && (ToolSet.GAMETYPE != ToolSet.GameType.WALLRUN)) && !ToolSet.GAMEOVER)
                {
                    // The empty boxes are drawn first in the faint grey, then filled ones over
                    // them; with PARAM_LEVEL 2, the first two counter boxes are filled and the
                    // third stays empty.
                    spriteBatch.Draw(ToolSet.healthBarTexture, this.expBox, this.color_g1);
                    spriteBatch.Draw(ToolSet.healthBarTexture, this.expBar, this.color_g3);
                    spriteBatch.Draw(ToolSet.healthBarTexture, this.expCounterBox0, this.color_g1);
                    spriteBatch.Draw(ToolSet.healthBarTexture, this.expCounterBox1, this.color_g1);
                    spriteBatch.Draw(ToolSet.healthBarTexture, this.expCounterBox2, this.color_g1);
                    if (ToolSet.PARAM_LEVEL > 0)
                    {
                        spriteBatch.Draw(ToolSet.healthBarTexture, this.expCounterBox0, this.color_g3);
                    }
                    if (ToolSet.PARAM_LEVEL > 1)
                    {
                        spriteBatch.Draw(ToolSet.healthBarTexture, this.expCounterBox1, this.color_g3);
                    }
                    if (ToolSet.PARAM_LEVEL > 2)
                    {
                        spriteBatch.Draw(ToolSet.healthBarTexture, this.expCounterBox2, this.color_g3);
                    }
                    // The pop-up alpha is ShowLevelTimer / 128, and the whole colour is scaled by
                    // that factor again, so the fade is quadratic. At a timer of 64 the text is
                    // (0.325, 0.325, 0.325, 0.25).
                    if (ToolSet.ShowLevelTimer > 0f)
                    {
                        ToolSet.ShowLevelTimer--;
                        if (ToolSet.ShowLevelUp)
                        {
                            // At combo level 3 the level-up message reads COMBO MAX. More than one
                            // flag can be set, in which case the messages overlap at the same
                            // position.
                            if (ToolSet.PARAM_LEVEL == 3)
                            {
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "COMBO MAX", ToolSet.levelUpTextPosition, new Color(0.65f, 0.65f, 0.65f, ToolSet.ShowLevelTimer / 128f) * (ToolSet.ShowLevelTimer / 128f));
                            }
                            else
                            {
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, "COMBO UP", ToolSet.levelUpTextPosition, new Color(0.65f, 0.65f, 0.65f, ToolSet.ShowLevelTimer / 128f) * (ToolSet.ShowLevelTimer / 128f));
                            }
                        }
                        if (ToolSet.ShowLevelDown)
                        {
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, "COMBO DOWN", ToolSet.levelUpTextPosition, new Color(0.65f, 0.65f, 0.65f, ToolSet.ShowLevelTimer / 128f) * (ToolSet.ShowLevelTimer / 128f));
                        }
                        if (ToolSet.ShowLifeUp)
                        {
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, "LIFE UP", ToolSet.levelUpTextPosition, new Color(0.65f, 0.65f, 0.65f, ToolSet.ShowLevelTimer / 128f) * (ToolSet.ShowLevelTimer / 128f));
                        }
                    }
                    else
                    {
                        // Once the timer reaches zero or below, all pop-up flags are cleared, so a
                        // stale flag cannot show again when the timer is next raised.
                        ToolSet.ShowLevelTimer = 0f;
                        ToolSet.ShowLevelUp = false;
                        ToolSet.ShowLifeUp = false;
                        ToolSet.ShowLevelDown = false;
                    }
                    // The full set of faint life boxes is laid out 18 pixels apart, then the
                    // current lives are painted bright over the leftmost ones; with 5 max and 3
                    // lives, two boxes stay faint.
                    for (int i = 0; i < ToolSet.PARAM_MAXLIVES; i++)
                    {
                        spriteBatch.Draw(ToolSet.healthBarTexture, new Rectangle(((int) ToolSet.lifeDisplayPosition.X) + (18 * i), (int) ToolSet.lifeDisplayPosition.Y, (int) ToolSet.lifeBoxDimensions.X, (int) ToolSet.lifeBoxDimensions.Y), this.color_g1);
                    }
                    for (int j = 0; j < ToolSet.PARAM_LIVES; j++)
                    {
                        spriteBatch.Draw(ToolSet.healthBarTexture, new Rectangle(((int) ToolSet.lifeDisplayPosition.X) + (18 * j), (int) ToolSet.lifeDisplayPosition.Y, (int) ToolSet.lifeBoxDimensions.X, (int) ToolSet.lifeBoxDimensions.Y), this.color_g3);
                    }
                }
            }
        }

        /// <summary>
        /// Draws white enemies, then rainbow ones on top of them, then the boss in boss-rush or
        /// arcade mode, and finally the game-over menu text.
        /// </summary>
        public void DrawWhite(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < this.enemyList.Length; i++)
            {
                if (this.enemyList[i].colorIndex == 0)
                {
                    this.enemyList[i].Draw(gameTime, spriteBatch);
                }
            }
            for (int j = 0; j < this.enemyList.Length; j++)
            {
                if (this.enemyList[j].colorIndex == (int)ToolSet.Color.Rainbow)
                {
                    this.enemyList[j].Draw(gameTime, spriteBatch);
                }
            }
            if ((ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH) || ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
            {
                this.boss.Draw(gameTime, spriteBatch);
            }
            if (ToolSet.GAMEOVER)
            {
                // In trial mode the purchase line takes the y = 480 slot, which is why "quit to
                // main menu" moves down to 535 below.
                if (Guide.IsTrialMode)
                {
                    if (ToolSet.gamer != null)
                    {
                        if (ToolSet.gamer.IsSignedInToLive)
                        {
                            spriteBatch.DrawString(ToolSet.spriteFontSmall, "purchase full game", new Vector2(120f, 480f), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawString(ToolSet.spriteFontSmall, "please sign into xbox live to purchase", new Vector2(120f, 480f), Color.White);
                        }
                    }
                    else
                    {
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, "please sign into xbox live to purchase", new Vector2(120f, 480f), Color.White);
                    }
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "buy the full game to unlock:", new Vector2(280f, 130f), Color.White);
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "- four stages with increasingly", new Vector2(350f, 190f), Color.White);
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "difficult bosses", new Vector2(490f, 235f), Color.White);
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "- all game modes", new Vector2(350f, 280f), Color.White);
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "- the full soundtrack", new Vector2(350f, 325f), Color.White);
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "- no time limit", new Vector2(350f, 370f), Color.White);
                }
                // The first menu entry depends on mode and outcome: "retry level" for an
                // unfinished arcade run, "restart game" once the game is beaten, and "retry"
                // otherwise.
                if ((ToolSet.GAMETYPE == ToolSet.GameType.ARCADE) && !ToolSet.GAMEBEATEN)
                {
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "retry level", new Vector2(120f, 425f), Color.White);
                }
                else if (ToolSet.GAMEBEATEN)
                {
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "restart game", new Vector2(120f, 425f), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "retry", new Vector2(120f, 425f), Color.White);
                }
                if (!Guide.IsTrialMode)
                {
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "quit to main menu", new Vector2(120f, 480f), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "quit to main menu", new Vector2(120f, 535f), Color.White);
                }
            }
        }

        public void DrawYellow(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < this.enemyList.Length; i++)
            {
                if (this.enemyList[i].colorIndex == 2)
                {
                    this.enemyList[i].Draw(gameTime, spriteBatch);
                }
            }
            if ((ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH) || ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
            {
                this.boss.DrawYellow(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// Unlike CheckMusic, this ignores musicChecked and calls CheckBGM whenever a track exists,
        /// marking it checked either way.
        /// </summary>
        public void ForceCheckMusic()
        {
            if (SoundManager.bgm != null)
            {
                if (SoundManager.bgm.IsPaused)
                {
                    SoundManager.CheckBGM(ToolSet.BGMINDEX);
                    this.musicChecked = true;
                }
                else
                {
                    SoundManager.CheckBGM(ToolSet.BGMINDEX);
                    this.musicChecked = true;
                }
            }
        }

        /// <summary>
        /// Must run after construction and before drawing. It loads content for every background,
        /// the boss and each pooled enemy, then builds the HUD rectangles from ToolSet positions
        /// and sizes.
        /// </summary>
        public void Load(DrawManager drawManager)
        {
            foreach (Background background in this.bgList)
            {
                background.Load(drawManager);
            }
            this.boss.Load(drawManager);
            foreach (Enemy enemy in this.enemyList)
            {
                enemy.Load(drawManager);
            }
            this.healthBox = new Rectangle((int) ToolSet.healthBoxPosition.X, (int) ToolSet.healthBoxPosition.Y, (int) ToolSet.healthBoxDimensions.X, (int) ToolSet.healthBoxDimensions.Y);
            this.expBox = new Rectangle((int) ToolSet.expBoxPosition.X, (int) ToolSet.expBoxPosition.Y, (int) ToolSet.expBoxDimensions.X, (int) ToolSet.expBoxDimensions.Y);
            this.expCounterBox0 = new Rectangle((int) ToolSet.expCounterPosition.X, (int) ToolSet.expCounterPosition.Y, (int) ToolSet.expCounterDimensions.X, (int) ToolSet.expCounterDimensions.Y);
            // The second and third combo boxes sit 119 and 238 pixels to the right of the first;
            // the last is one pixel wider.
            this.expCounterBox1 = new Rectangle(((int) ToolSet.expCounterPosition.X) + 119, (int) ToolSet.expCounterPosition.Y, (int) ToolSet.expCounterDimensions.X, (int) ToolSet.expCounterDimensions.Y);
            this.expCounterBox2 = new Rectangle(((int) ToolSet.expCounterPosition.X) + 238, (int) ToolSet.expCounterPosition.Y, ((int) ToolSet.expCounterDimensions.X) + 1, (int) ToolSet.expCounterDimensions.Y);
        }

        /// <summary>
        /// Returns shared game state to the start of a run: it clears pop-ups, sets the stage
        /// number, zeroes the block count, clock, life-up count, experience and combo level, and
        /// destroys every active enemy and the boss. It does not build a stage; SetStage must
        /// follow before enemies spawn.
        /// </summary>
        public void ResetAll(int levelIndex)
        {
            ToolSet.ShowLevelTimer = 0f;
            ToolSet.ShowLevelUp = false;
            ToolSet.ShowLifeUp = false;
            ToolSet.ShowLevelDown = false;
            ToolSet.STAGENUMBER = levelIndex;
            ToolSet.LevelBlockCount = 0;
            this.releaseTimer = 0;
            this.LIFEUPINDEX = 0;
            foreach (Enemy enemy in this.enemyList)
            {
                if (enemy.isActive)
                {
                    enemy.Destroy(true);
                }
            }
            this.boss.Destroy(true);
            ToolSet.PARAM_EXP = 0;
            ToolSet.PARAM_LEVEL = 0;
            // Starting values per mode: boss rush always starts at stage and boss 0. Arcade starts
            // with two fewer than the maximum lives (5 max gives 3), and its boss index follows
            // the requested stage. Endless and wall run give a single life.
            switch (ToolSet.GAMETYPE)
            {
                case ToolSet.GameType.BOSSRUSH:
                    ToolSet.STAGENUMBER = 0;
                    this.bossIndex = 0;
                    break;

                case ToolSet.GameType.ARCADE:
                    ToolSet.PARAM_LIVES = ToolSet.PARAM_MAXLIVES - 2;
                    this.bossIndex = ToolSet.STAGENUMBER;
                    break;

                case ToolSet.GameType.ENDLESS:
                case ToolSet.GameType.WALLRUN:
                    ToolSet.PARAM_LIVES = 1;
                    break;
            }
        }

        /// <summary>
        /// Ends the tutorial early and sets the clock straight to zero, skipping the rest of the
        /// negative tutorial lead-in so spawns begin on their normal schedule.
        /// </summary>
        public void SkipTutorial()
        {
            ToolSet.SHOWTUTORIAL = false;
            this.releaseTimer = 0;
        }

        /// <summary>
        /// Backgrounds are updated on every call, including while paused. The dust only advances
        /// when the game is not paused.
        /// </summary>
        public void UpdateBG(GameTime gameTime)
        {
            foreach (Background background in this.bgList)
            {
                background.Update(gameTime);
            }
            if (ToolSet.gameState != ToolSet.GameState.Paused)
            {
                int dcount;
                int launchIndex;
                int updateIndex;
                this.dustTimer++;
                dcount = 0;
                // dustTimer counts 1, 2, 3, so on every third unpaused call the first inactive
                // mote, if any, is launched. A full pool simply skips the launch.
                if (this.dustTimer > 2)
                {
                    this.dustTimer = 0;
                    launchIndex = 0;
                    while (launchIndex < ToolSet.pixelDustCount)
                    {
                        if (!this.dustList[launchIndex].isActive)
                        {
                            this.dustList[launchIndex].Launch();
                            break;
                        }
                        launchIndex++;
                    }
                }
                updateIndex = 0;
                // Each active mote is moved and emits particles into the ToolSet.pixelDust system
                // chosen by its own index field, while the active count is tallied into DCOUNT.
                while (updateIndex < ToolSet.pixelDustCount)
                {
                    if (this.dustList[updateIndex].isActive)
                    {
                        dcount++;
                        this.dustList[updateIndex].Update();
                        ToolSet.pixelDust[this.dustList[updateIndex].index].AddParticles(this.dustList[updateIndex].position);
                    }
                    updateIndex++;
                }
                this.DCOUNT = dcount;
            }
        }

        /// <summary>
        /// Per-frame game logic, skipped on the title screen and after game over. It awards lives
        /// by score, handles stage progression per mode, queues and releases enemies, runs the boss
        /// and its health bar, updates the experience bar, then advances the clock, the tutorial
        /// and the music check.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if ((ToolSet.gameState != ToolSet.GameState.Title) && !ToolSet.GAMEOVER)
            {
                // Lives are awarded in arcade and endless modes. With a threshold of 2,000,000,
                // the first life comes at 2M and the second at 4M. LIFEUPINDEX advances even when
                // lives are already full, so that threshold is spent, not saved. At most one
                // threshold is handled per frame.
                if (((ToolSet.GAMETYPE == ToolSet.GameType.ARCADE) || (ToolSet.GAMETYPE == ToolSet.GameType.ENDLESS)) && (ToolSet.SCORE_ACTUAL >= ((ulong) (this.LIFEUPINDEX + 1) * ToolSet.LIFEUPTHRESHOLD)))
                {
                    if (ToolSet.PARAM_LIVES < ToolSet.PARAM_MAXLIVES)
                    {
                        ToolSet.PARAM_LIVES++;
                        SoundManager.Play(8);
                        ToolSet.ShowLevelUp = false;
                        ToolSet.ShowLifeUp = true;
                        ToolSet.ShowLevelDown = false;
                    }
                    this.LIFEUPINDEX++;
                }
                switch (ToolSet.GAMETYPE)
                {
                    case ToolSet.GameType.ARCADE:
                        // Arcade advances through stages 0-3 as each boss dies and marks the game
                        // beaten after the stage-3 boss. In trial mode the first boss death ends
                        // the game as beaten.
                        if (this.boss.hasDied)
                        {
                            if (!Guide.IsTrialMode)
                            {
                                if (ToolSet.STAGENUMBER < 3)
                                {
                                    this.bossIndex++;
                                    ToolSet.STAGENUMBER++;
                                    this.beenSet = false;
                                    this.SetStage();
                                }
                                else
                                {
                                    ToolSet.GAMEBEATEN = true;
                                }
                            }
                            else
                            {
                                ToolSet.GAMEBEATEN = true;
                            }
                        }
                        break;

                    case ToolSet.GameType.BOSSRUSH:
                        // The boss-rush clock only counts while the game is running and the
                        // tutorial is off; a defeated boss moves on to the next of four before the
                        // game is marked beaten.
                        if ((ToolSet.gameState == ToolSet.GameState.Running) && !ToolSet.SHOWTUTORIAL)
                        {
                            this.BossRushTimer(gameTime);
                        }
                        if (!this.boss.hasDied)
                        {
                            break;
                        }
                        if (this.bossIndex < 3)
                        {
                            this.bossIndex++;
                            ToolSet.STAGENUMBER++;
                            this.beenSet = false;
                            this.SetStage();
                        }
                        else
                        {
                            ToolSet.GAMEBEATEN = true;
                        }
                        break;

                    case ToolSet.GameType.ENDLESS:
                    case ToolSet.GameType.WALLRUN:
                        // Endless and wall-run stages rebuild once the clock passes (BLOCKSIZE +
                        // 1) * 500 * repeatSize ms; with BLOCKSIZE 4 that is 5 * 500 * 10 = 25,000
                        // ms. SetStage then rewinds the clock.
                        if (this.releaseTimer > ((ToolSet.BLOCKSIZE + 1) * 500) * this.repeatSize)
                        {
                            this.SetStage();
                        }
                        break;
                }
                // Enemies are only queued, updated and released while no boss is active. Each
                // queued enemy is released on the first frame the clock reaches its release time.
                if (!this.boss.isActive)
                {
                    if (this.beenSet)
                    {
                        this.UpdateQueue();
                    }
                    foreach (Enemy enemy in this.enemyList)
                    {
                        if (enemy.inQueue)
                        {
                            enemy.Update(gameTime);
                            if (this.releaseTimer >= enemy.releaseTime)
                            {
                                enemy.Release();
                            }
                        }
                    }
                }
                switch (ToolSet.GAMETYPE)
                {
                    case ToolSet.GameType.ARCADE:
                    case ToolSet.GameType.BOSSRUSH:
                        {
                            float healthTarget;
                            // The break statements inside this block leave the switch, so a dead
                            // or not-yet-released boss skips the health-bar update.
                            if (this.boss.hasDied)
                            {
                                break;
                            }
                            this.boss.Update(gameTime);
                            if (this.releaseTimer >= this.boss.releaseTime)
                            {
                                this.boss.Release();
                            }
                            if (!this.boss.beenReleased)
                            {
                                break;
                            }
                            // Fraction of boss health scaled to the health box width; this is the
                            // width the bar grows toward.
                            healthTarget = (this.boss.HP / this.boss.MAXHP) * ToolSet.healthBoxDimensions.X;
                            if (this.boss.beenHealthBar && !this.boss.beenIntroduced)
                            {
                                // During the intro the bar grows by healthGrowthRate per frame
                                // until it reaches the target, then snaps to it and starts the
                                // boss. With a 400-pixel target and a rate of 4, that takes 100
                                // frames. Once the boss is introduced, the bar follows HP
                                // directly.
                                if (this.healthDisplay < healthTarget)
                                {
                                    this.healthDisplay += ToolSet.healthGrowthRate;
                                }
                                else
                                {
                                    this.healthDisplay = (int)healthTarget;
                                    this.boss.Begin();
                                }
                            }
                            if (this.boss.beenIntroduced)
                            {
                                this.healthDisplay = (int)healthTarget;
                            }
                            this.healthBar.X = (int)ToolSet.healthBoxPosition.X;
                            this.healthBar.Y = (int)ToolSet.healthBoxPosition.Y;
                            this.healthBar.Width = this.healthDisplay;
                            this.healthBar.Height = (int) ToolSet.healthBoxDimensions.Y;
                            break;
                        }
                }
                // PARAM_EXP is read on a 0-1000 scale; with a 357-pixel box and 500 experience,
                // the bar is 178 pixels wide.
                this.expDisplay = (int) (ToolSet.expBoxDimensions.X * (ToolSet.PARAM_EXP / 1000f));
                this.expBar.X = (int) ToolSet.expBoxPosition.X;
                this.expBar.Y = (int) ToolSet.expBoxPosition.Y;
                this.expBar.Width = this.expDisplay;
                this.expBar.Height = (int) ToolSet.expBoxDimensions.Y;
                this.releaseTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (ToolSet.SHOWTUTORIAL)
                {
                    // The tutorial starts at -32500 ms and steps every 6500 ms: index 0 advances
                    // past -26000, and index 4 past 0. The next frame finds index 5 below its 6500
                    // threshold, turns the tutorial off and resets the index, so the tutorial ends
                    // just as the stage clock crosses zero.
                    if (this.releaseTimer > (-32500 + (6500 * (ToolSet.TUTORIALINDEX + 1))))
                    {
                        ToolSet.TUTORIALINDEX++;
                    }
                    else if (ToolSet.TUTORIALINDEX == 5)
                    {
                        ToolSet.SHOWTUTORIAL = false;
                        ToolSet.TUTORIALINDEX = 0;
                    }
                }
                this.CheckMusic();
            }
        }

        /// <summary>
        /// Turns spawn-order slots into queued enemies. For each slot not yet spawned, it takes the
        /// first pooled enemy that is not in the queue and whose TypeIndex equals the slot's X. If
        /// every enemy of that type is busy, the slot stays open and is retried on the next call.
        /// </summary>
        public void UpdateQueue()
        {
            for (int i = 0; i < ToolSet.LevelBlockCount; i++)
            {
                for (int j = 0; j < this.enemyList.Length; j++)
                {
                    if ((!this.enemyList[j].inQueue && !this.SPAWNEDLIST[i]) && ((this.SPAWNINDEX < ToolSet.LevelBlockCount) && (this.enemyList[j].TypeIndex == this.ORDERARRAY[i].X)))
                    {
                        // Release time is (Y + spawnDelay) * 500 ms, so Y = 3 gives 2500 ms on
                        // releaseTimer. The second argument comes from rnd.Next(1, 5), which
                        // yields 1 to 4.
                        this.enemyList[j].Set((this.ORDERARRAY[i].Y + this.spawnDelay) * 500, ToolSet.rnd.Next(1, 5));
                        this.SPAWNINDEX++;
                        this.SPAWNEDLIST[i] = true;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Prepares a stage: it rewinds the clock, sets the life-up threshold by difficulty and
        /// clears spawn tracking. It then builds the spawn order or sets up the boss for the
        /// current mode, and finally enables queueing through beenSet.
        /// </summary>
        public void SetStage()
        {
            ToolSet.LevelBlockCount = 0;
            // With the tutorial on, the clock starts at -32500 so Update's 6.5-second tutorial
            // steps finish at zero. Stages after the second get a 2-second lead-in; otherwise
            // spawning starts at once.
            if (ToolSet.SHOWTUTORIAL)
            {
                this.releaseTimer = -32500;
            }
            else if (ToolSet.STAGENUMBER > 1)
            {
                this.releaseTimer = -2000;
            }
            else
            {
                this.releaseTimer = 0;
            }
            // Difficulties not listed here leave the previous life-up threshold in place.
            switch (ToolSet.DIFFICULTY)
            {
                case ToolSet.Difficulty.BEGINNER:
                    ToolSet.LIFEUPTHRESHOLD = 1500000;
                    break;

                case ToolSet.Difficulty.EASY:
                    ToolSet.LIFEUPTHRESHOLD = 2000000;
                    break;

                case ToolSet.Difficulty.NORMAL:
                    ToolSet.LIFEUPTHRESHOLD = 6000000;
                    break;

                case ToolSet.Difficulty.RIDICULOUS:
                    ToolSet.LIFEUPTHRESHOLD = 7000000;
                    break;

                case ToolSet.Difficulty.MASOCHISTIC:
                    ToolSet.LIFEUPTHRESHOLD = 8000000;
                    break;
            }
            this.gameOverMode = false;
            this.SPAWNINDEX = 0;
            // Cleared here and recreated by BuildLevel; boss rush never rebuilds it, and with the
            // block count zeroed above, UpdateQueue's loop has no slots to visit.
            this.SPAWNEDLIST = null;
            this.musicDelay = 1200;
            this.musicChecked = false;
            this.healthDisplay = 0;
            // Only inactive enemies are taken out of the queue; enemies already on screen carry
            // over into the new stage.
            foreach (Enemy enemy in this.enemyList)
            {
                if (!enemy.isActive)
                {
                    enemy.inQueue = false;
                }
            }
            switch (ToolSet.GAMETYPE)
            {
                case ToolSet.GameType.ARCADE:
                    this.boss.Initialize(this.bossIndex);
                    // Arcade stages grow by three blocks each, from 30 to 39, all with limits 14
                    // and 10.
                    switch (ToolSet.STAGENUMBER)
                    {
                        case 0:
                            this.blockCount = 30;
                            this.blockLimit1 = 14;
                            this.blockLimit2 = 10;
                            break;

                        case 1:
                            this.blockCount = 33;
                            this.blockLimit1 = 14;
                            this.blockLimit2 = 10;
                            break;

                        case 2:
                            this.blockCount = 36;
                            this.blockLimit1 = 14;
                            this.blockLimit2 = 10;
                            break;

                        case 3:
                            this.blockCount = 39;
                            this.blockLimit1 = 14;
                            this.blockLimit2 = 10;
                            break;
                    }
                    this.BuildLevel(this.blockCount, this.blockLimit1, this.blockLimit2);
                    // The arcade boss releases after all blocks plus two: at stage 0 with
                    // BLOCKSIZE 4, that is (30 + 2) * 500 * 4 = 64,000 ms on the stage clock.
                    this.boss.Set(((this.blockCount + 2) * 500) * ToolSet.BLOCKSIZE);
                    break;

                case ToolSet.GameType.ENDLESS:
                    this.BuildLevel(this.repeatSize, 14, 10);
                    break;

                case ToolSet.GameType.WALLRUN:
                    this.BuildLevel(this.repeatSize, 14, 10);
                    break;

                case ToolSet.GameType.BOSSRUSH:
                    this.boss.Initialize(this.bossIndex);
                    // In boss rush there are no blocks, so the boss is set to release 500 ms into
                    // the stage.
                    this.boss.Set(500);
                    break;
            }
            this.beenSet = true;
        }
    }
}
