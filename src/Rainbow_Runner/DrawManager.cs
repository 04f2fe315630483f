/*
 * Runs the game's per-frame loop as a drawable component: Update reads the gamepad into
 * ToolSet.gps, runs vibration and screen shake, handles the pause and game-over menus, advances
 * the level, and animates the displayed score, then copies gps into ToolSet.pgps so that every
 * "just pressed" test compares this frame with the last. Draw renders the background and
 * white-tinted objects into an offscreen target, composites that through a rainbow screen shader,
 * and layers coloured objects, particles and the player on top. While paused or while the skull
 * wall is active, that composite is diverted into its own target and post-processed onto the
 * screen. Most state is shared through static ToolSet fields, and LoadContent must run before the
 * first Update or Draw because it creates ToolSet.LEVEL and the render targets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;


namespace Rainbow_Runner
{
    /// <summary>
    /// Owns the three full-screen render targets, every shader used for the colour passes, the
    /// player and the title menu; other code reaches the level and shared flags through ToolSet
    /// rather than through this object.
    /// </summary>
    public class DrawManager : Microsoft.Xna.Framework.DrawableGameComponent
    {
        

        /// <summary>
        /// Created in LoadContent and reused by every pass in Draw; each pass opens and closes its
        /// own Begin/End pair.
        /// </summary>
        SpriteBatch spriteBatch;
        /// <summary>
        /// Backbuffer size captured once in LoadContent; the render targets are made this size so
        /// drawing them at Vector2.Zero covers the screen one to one.
        /// </summary>
        int viewWidth;
        int viewHeight;

        /// <summary>
        /// Each effect is loaded in LoadContent and applied inside an Immediate-mode batch just
        /// before the sprites it should shade.
        /// </summary>
        Effect effect_playerColor;
        Effect effect_screenColor;
        Effect effect_objectBlue;
        Effect effect_objectYellow;
        Effect effect_objectRed;
        Effect effect_objectGreen;
        Effect effect_objectWhite;
        Effect effect_ringColor;
        Effect effect_textColor;
        Effect effect_return;
        Effect effect_paused;
        Effect effect_skullWall;
        Effect effect_rainbowTextColor;

        Player player;

        Texture2D rainbowTexture;
        /// <summary>
        /// Scrolled by MoveRainbow: Y falls from 2 toward 0 in 0.01 steps and wraps to 2, X climbs
        /// from 0 toward 1.98 in 0.02 steps and wraps to 0; passed to the screen shader as
        /// parameter 1.
        /// </summary>
        Vector2 rainbowPosition;
        /// <summary>
        /// Passed unchanged to the screen shader as parameter 2 every frame.
        /// </summary>
        Vector2 rainbowDimensions = new Vector2(.755f, .86f);

        Texture2D skullTexture;
        /// <summary>
        /// Scrolled by MoveSkull at a tenth of the rainbow's step size and handed to the skull-wall
        /// shader as parameter 3.
        /// </summary>
        Vector2 skullPosition;

        Menu titleMenu;

        Texture2D pauseTexture;

        Game game;

        /// <summary>
        /// Emits the pointer particles beside the highlighted game-over option; kept separate from
        /// the title menu's own pointer.
        /// </summary>
        public MenuPointer particle_menuPointer;

        /// <summary>
        /// Receives the background, white objects, title menu and layer-6 particles each frame; it
        /// is then drawn through the screen-colour shader.
        /// </summary>
        RenderTarget2D ShaderRenderTarget;
        /// <summary>
        /// Only written while paused; it captures the whole frame so the pause shader can redraw it
        /// distorted.
        /// </summary>
        RenderTarget2D PauseRenderTarget;
        /// <summary>
        /// Only written while running with the skull wall active, so the skull-wall shader can
        /// post-process the finished frame.
        /// </summary>
        RenderTarget2D SkullRenderTarget;

        /// <summary>
        /// Pause menu selection, 0 to 3: resume, restart, change music, quit to title; reset to 0
        /// whenever the pause menu is left.
        /// </summary>
        int PAUSEOPTIONINDEX = 0;
        /// <summary>
        /// Game-over selection: 0 or 1 in the full game, 0 to 2 in trial mode, where the extra
        /// entry calls titleMenu.Purchase.
        /// </summary>
        int GAMEOVEROPTIONINDEX = 0;
        /// <summary>
        /// Counts Update calls down to zero; while above zero the game-over A button is ignored.
        /// Set to 15 only in trial mode.
        /// </summary>
        int holdoutTimer = 0;
        /// <summary>
        /// Set only when music was paused because the window lost focus, so reactivation resumes
        /// only music this class paused.
        /// </summary>
        bool resumeMusic = false;

        /// <summary>
        /// wave1 is the phase in radians; wave is 8 * sin(wave1), so it stays between -8 and 8 and
        /// is sent to the pause shader.
        /// </summary>
        float wave = 0;
        float wave1 = 0;

        /// <summary>
        /// Each timer accumulates elapsed milliseconds and one animation step is taken per call
        /// once it exceeds its speed; only one step is subtracted per call, so with a 1 ms speed
        /// and 16 ms frames the timer keeps growing and the animation advances one step per frame.
        /// </summary>
        int waveTimer = 0;
        int waveSpeed = 1;

        int rainbowTimer = 0;
        int rainbowSpeed = 1;

        int skullTimer = 0;
        int skullSpeed = 1;

        /// <summary>
        /// Score counter ticks once per call when more than 2 ms have accumulated; the increment is
        /// chosen from the remaining gap in ScoreDisplayChange.
        /// </summary>
        int scoreChangeTimer = 0;
        int scoreChangeSpeed = 2;
        long scoreChangeIncrement = 0;
        long scoreDifference = 0;

        /// <summary>
        /// Builds the player off screen at (-120, 410) and both menu pointers with a count of 20;
        /// no content is loaded here, so the object is unusable until LoadContent runs.
        /// </summary>
        public DrawManager(Game game)
            : base(game)
        {
            
            player = new Player(new Vector2(-120, 410), game);
            titleMenu = new Menu();
            titleMenu.particle_menuPointer = new MenuPointer(game, 20);
            particle_menuPointer = new MenuPointer(game, 20);
            this.game = game;
        }

        protected override void LoadContent()
        {
            // Viewport size is read here, not in the constructor, because the graphics device is
            // only guaranteed ready once content loading begins.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            viewWidth = GraphicsDevice.Viewport.Width;
            viewHeight = GraphicsDevice.Viewport.Height;
            ShaderRenderTarget = new RenderTarget2D(GraphicsDevice, viewWidth, viewHeight);
            PauseRenderTarget = new RenderTarget2D(GraphicsDevice, viewWidth, viewHeight);
            SkullRenderTarget = new RenderTarget2D(GraphicsDevice, viewWidth, viewHeight);
            // Screen bounds and the title-safe area are published through ToolSet before
            // ToolSet.Load and the level load run.
            ToolSet.viewBounds = new Rectangle(0, 0, viewWidth, viewHeight);
            ToolSet.titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;

            // ToolSet gets this component and the game before any texture, effect or level is
            // loaded.
            ToolSet.Load(this, game);

            //Textures
            rainbowTexture = Game.Content.Load<Texture2D>("Textures\\effect\\rainbowroad");
            skullTexture = Game.Content.Load<Texture2D>("Textures\\effect\\effect_skullwall");
            pauseTexture = Game.Content.Load<Texture2D>("Textures\\effect\\effect_pause6");

            //Shader Effects
            effect_playerColor = Game.Content.Load<Effect>("Effects\\effect_playerColor");
            effect_screenColor = Game.Content.Load<Effect>("Effects\\effect_screenColor");
            effect_objectBlue = Game.Content.Load<Effect>("Effects\\effect_objectColorBlue");
            effect_objectYellow = Game.Content.Load<Effect>("Effects\\effect_objectColorYellow");
            effect_objectRed = Game.Content.Load<Effect>("Effects\\effect_objectColorRed");
            effect_objectGreen = Game.Content.Load<Effect>("Effects\\effect_objectColorGreen");
            effect_objectWhite = Game.Content.Load<Effect>("Effects\\effect_objectColorWhite");
            effect_ringColor = Game.Content.Load<Effect>("Effects\\effect_ringColor");
            effect_textColor = Game.Content.Load<Effect>("Effects\\effect_textColor");
            effect_rainbowTextColor = Game.Content.Load<Effect>("Effects\\effect_rainbowTextColor");
            effect_return = Game.Content.Load<Effect>("Effects\\effect_return");
            effect_paused = Game.Content.Load<Effect>("Effects\\effect_paused");
            effect_skullWall = Game.Content.Load<Effect>("Effects\\effect_skullWall");

            //Components
            player.Load(this);
            titleMenu.Load(this);

            //Level
            ToolSet.LEVEL = new Level(this);
            ToolSet.LEVEL.Load(this);


            base.LoadContent();

            // Forces a collection straight after loading so the garbage produced while loading is
            // cleared before play begins.
            GC.Collect();
        }

        /// <summary>
        /// Only the render targets are created with new here, so only they are disposed; loaded
        /// content stays with the content manager.
        /// </summary>
        protected override void UnloadContent()
        {
            ShaderRenderTarget.Dispose();
            PauseRenderTarget.Dispose();
            SkullRenderTarget.Dispose();
        }

        /// <summary>
        /// Called every Update, even when the window is inactive. While vibrationTimer is above
        /// zero it counts down once per frame; at zero the power is cleared. Otherwise the motors
        /// run at vibrationPower, which falls by 0.04 per frame, so a power of 0.2 fades to about
        /// zero over roughly five frames.
        /// </summary>
        private void UpdateVibration()
        {
            if (ToolSet.OPTION_VIBRATION == true)
            {
                if (ToolSet.vibrationTimer > 0)
                    ToolSet.vibrationTimer--;

                if (ToolSet.vibrationTimer == 0)
                {
                    ToolSet.vibrationPower = 0;
                    // Zeroing the motors here as well as in the else branches makes sure they stop
                    // the frame the timer expires.
                    GamePad.SetVibration(ToolSet.controllerIndex, 0, 0);
                }

                if (ToolSet.vibrationPower > 0)
                {
                    GamePad.SetVibration(ToolSet.controllerIndex, ToolSet.vibrationPower, ToolSet.vibrationPower);
                    ToolSet.vibrationPower -= .04f;
                }
                else
                    GamePad.SetVibration(ToolSet.controllerIndex, 0, 0);

            }
            else
                GamePad.SetVibration(ToolSet.controllerIndex, 0, 0);
        }

        /// <summary>
        /// Counts shakeTimer down and, while shakePower is above zero, alternates frames: on even
        /// timer values the offset is zero, on odd ones it is random within plus or minus
        /// shakePower, and power drops by one either way. From power 4 and timer 10: timer 9 gives
        /// up to 4, then 8 gives zero, 7 gives up to 2, 6 gives zero and power reaches 0.
        /// </summary>
        private void UpdateShakeScreen()
        {
            if (ToolSet.OPTION_SHAKING == true)
            {
                if (ToolSet.shakeTimer > 0)
                    ToolSet.shakeTimer--;

                if (ToolSet.shakeTimer == 0)
                {
                    ToolSet.shakePower = 0;
                    ToolSet.shakeVector = Vector2.Zero;
                }

                if (ToolSet.shakePower > 0)
                {
                    // The early return skips the random offset on even timer values, producing the
                    // on/off jitter.
                    if (ToolSet.shakeTimer % 2 == 0)
                    {
                        ToolSet.shakeVector = Vector2.Zero;
                        ToolSet.shakePower--;
                        return;
                    }

                    ToolSet.shakeVector.X = ToolSet.rnd.Next(-ToolSet.shakePower, ToolSet.shakePower);
                    ToolSet.shakeVector.Y = ToolSet.rnd.Next(-ToolSet.shakePower, ToolSet.shakePower);
                    ToolSet.shakePower--;
                }
            }
            else
                ToolSet.shakeVector = Vector2.Zero;
        }

        /// <summary>
        /// Order matters: gamepad state is read, then shake and pause checks, then the
        /// state-specific menus and updates, and pgps is saved last so the next frame's edge tests
        /// compare against this frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Vibration runs before the focus check so the motors keep counting down and stop even
            // while the game is inactive.
            UpdateVibration();

            if (game.IsActive)
            {
                // Only music this class paused on focus loss is resumed, and only if the track is
                // still paused.
                if (resumeMusic)
                {
                    if (SoundManager.bgm.IsPaused == true)
                        SoundManager.bgm.Resume();
                    resumeMusic = false;
                }
                
                // BGMCOUNT is the highest music index before the pause menu wraps to 0: indices 0
                // to 2 in trial mode, 0 to 5 in the full game.
                if (Guide.IsTrialMode)
                    ToolSet.BGMCOUNT = 2;
                else
                    ToolSet.BGMCOUNT = 5;


                // The single poll of the gamepad per frame; every button check below reads this
                // copy rather than polling again.
                ToolSet.gps = GamePad.GetState(ToolSet.controllerIndex, GamePadDeadZone.Circular);
                SoundManager.Update();

                UpdateShakeScreen();
                // Runs before the state checks below, so a Start or B press changes the state this
                // same frame and the pause block then sees the new state.
                PauseGameCheck();

                if (ToolSet.gameState == ToolSet.GameState.Title)
                    titleMenu.Update(gameTime, this);

                if (ToolSet.gameState == ToolSet.GameState.Running)
                    CheckCollision();

                // The player keeps updating after the game is beaten even though the state is no
                // longer Running, so the ending can still animate.
                if (ToolSet.gameState == ToolSet.GameState.Running || ToolSet.GAMEBEATEN == true)
                    player.Update(gameTime);



                // Either running out of lives or beating the game ends the run; level.gameOverMode
                // guards the block so the score and level handling below happens once per game
                // over rather than every frame.
                if (ToolSet.PARAM_LIVES == 0 || ToolSet.GAMEBEATEN == true)
                {
                    ToolSet.GAMEOVER = true;

                    if (ToolSet.LEVEL.gameOverMode == false)
                    {
                        
                        // In boss rush the score is the elapsed time plus penalties, e.g. time
                        // 9000 and penalty 500 give 9500, written to the actual, displayed and
                        // time fields at once so no counting animation follows.
                        if (ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH)
                        {
                            ToolSet.SCORE_ACTUAL = ToolSet.TIME_DISPLAYER;
                            ToolSet.SCORE_ACTUAL += ToolSet.PENALTY_DISPLAYER;
                            ToolSet.PENALTY_DISPLAYER = 0;
                            ToolSet.SCORE_DISPLAYER = ToolSet.SCORE_ACTUAL;
                            ToolSet.TIME_DISPLAYER = ToolSet.SCORE_ACTUAL;

                        }

                        // A loss resets the level to the current stage in arcade mode and to stage
                        // 0 otherwise; a win kills the player first and always resets to stage 0.
                        if (ToolSet.GAMEBEATEN == false)
                        {
                            if (ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
                                ToolSet.LEVEL.ResetAll(ToolSet.STAGENUMBER);
                            else
                                ToolSet.LEVEL.ResetAll(0);
                        }
                        else
                        {
                            player.Die(true);
                            ToolSet.LEVEL.ResetAll(0);
                        }

                        // The high-score check runs after the score has been finalised above so
                        // the boss-rush total is the value checked.
                        titleMenu.highScoreTable.CheckHighScore();

                        // The holdout gives trial players 15 frames before A can pick an option.
                        if (Guide.IsTrialMode)
                            holdoutTimer = 15;
                        ToolSet.LEVEL.gameOverMode = true;
                    }
                }

                #region GAMEOVER CONTROL
                // The high-score table updates and the holdout counts down every active frame,
                // whatever the game state.
                titleMenu.highScoreTable.Update();
                if (holdoutTimer > 0)
                    holdoutTimer--;

                if (ToolSet.GAMEOVER == true)
                {
                    titleMenu.highScoreTable.SetTableTitle();


                    if (titleMenu.highScoreTable.inputMode == false)
                    {
                        // The pointer sits 55 pixels lower per option: y = 443, 498 and 553 for
                        // indices 0, 1 and 2.
                        particle_menuPointer.AddParticles(new Vector2(240, 443 + 55 * GAMEOVEROPTIONINDEX));

                        // Counts as one "down" only on the frame the D-pad is first pressed or the
                        // stick first crosses below -0.5, so holding the input moves the selection
                        // once.
                        if ((ToolSet.pgps.IsButtonUp(Buttons.DPadDown) && ToolSet.gps.IsButtonDown(Buttons.DPadDown)) || (ToolSet.gps.ThumbSticks.Left.Y < -.5 && ToolSet.pgps.ThumbSticks.Left.Y >= -.5))
                        {
                            // The full game stops at index 1, trial mode at index 2, matching the
                            // number of options each offers.
                            if (Guide.IsTrialMode == false)
                            {
                                if (GAMEOVEROPTIONINDEX < 1)
                                {
                                    GAMEOVEROPTIONINDEX++;
                                    SoundManager.Play(1);
                                }
                            }
                            else
                            {
                                if (GAMEOVEROPTIONINDEX < 2)
                                {
                                    GAMEOVEROPTIONINDEX++;
                                    SoundManager.Play(1);
                                }
                            }
                        }

                        if ((ToolSet.pgps.IsButtonUp(Buttons.DPadUp) && ToolSet.gps.IsButtonDown(Buttons.DPadUp)) || (ToolSet.gps.ThumbSticks.Left.Y > .5 && ToolSet.pgps.ThumbSticks.Left.Y <= .5))
                        {
                            if (GAMEOVEROPTIONINDEX > 0)
                            {
                                GAMEOVEROPTIONINDEX--;
                                SoundManager.Play(1);
                            }
                        }

                        // Pulls a selection of 2 back to 0 when not in trial mode, because index 2
                        // has no action in the full game.
                        if (Guide.IsTrialMode == false && GAMEOVEROPTIONINDEX == 2)
                        {
                            GAMEOVEROPTIONINDEX = 0;
                        }

                        // A needs a fresh press, the table must allow a selection, and the trial
                        // holdout must have run out.
                        if (ToolSet.pgps.IsButtonUp(Buttons.A) && ToolSet.gps.IsButtonDown(Buttons.A) && (titleMenu.highScoreTable.canSelectNextOption == true && holdoutTimer == 0))
                        {
                            switch (GAMEOVEROPTIONINDEX)
                            {
                                // Retry: clears the game-over and score fields and tutorial flags,
                                // kills the player, resets the level (arcade to the current stage,
                                // others to 0) and calls SetStage, staying in the same mode.
                                case 0:
                                    ToolSet.GAMEOVER = false;
                                    ToolSet.SCORE_ACTUAL = 0;
                                    ToolSet.SCORE_DISPLAYER = 0;
                                    ToolSet.PENALTY_DISPLAYER = 0;
                                    ToolSet.GAMEBEATEN = false;
                                    ToolSet.SHOWTUTORIAL = false;
                                    ToolSet.TUTORIALINDEX = 0;
                                    GAMEOVEROPTIONINDEX = 0;
                                    titleMenu.highScoreTable.displayToggle = false;
                                    player.Die(true);

                                    if (ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
                                        ToolSet.LEVEL.ResetAll(ToolSet.STAGENUMBER);
                                    else
                                        ToolSet.LEVEL.ResetAll(0);

                                    ToolSet.LEVEL.SetStage();

                                    SoundManager.Play(3);
                                    break;

                                // Full game returns to the title with scores and level cleared;
                                // trial mode instead calls titleMenu.Purchase and leaves the
                                // game-over screen in place.
                                case 1:
                                    if (Guide.IsTrialMode == false)
                                    {
                                        ToolSet.GAMEOVER = false;
                                        ToolSet.SCORE_ACTUAL = 0;
                                        ToolSet.GAMEBEATEN = false;
                                        ToolSet.SCORE_DISPLAYER = 0;
                                        ToolSet.PENALTY_DISPLAYER = 0;
                                        titleMenu.highScoreTable.displayToggle = false;
                                        player.Die(true);
                                        ToolSet.LEVEL.ResetAll(0);
                                        titleMenu.Reset();
                                        GAMEOVEROPTIONINDEX = 0;
                                        ToolSet.gameState = ToolSet.GameState.Title;
                                    }
                                    else
                                    {
                                        titleMenu.Purchase();
                                    }
                                    break;

                                // Only trial mode has a third option, and it does what index 1
                                // does in the full game: back to the title.
                                case 2:
                                    if (Guide.IsTrialMode == true)
                                    {
                                        ToolSet.GAMEOVER = false;
                                        ToolSet.SCORE_ACTUAL = 0;
                                        ToolSet.GAMEBEATEN = false;
                                        ToolSet.SCORE_DISPLAYER = 0;
                                        ToolSet.PENALTY_DISPLAYER = 0;
                                        titleMenu.highScoreTable.displayToggle = false;
                                        player.Die(true);
                                        ToolSet.LEVEL.ResetAll(0);
                                        titleMenu.Reset();
                                        GAMEOVEROPTIONINDEX = 0;
                                        ToolSet.gameState = ToolSet.GameState.Title;
                                    }
                                    break;
                            }
                        }
                        #endregion
                    }
                }

                #region PAUSE GAME CONTROL

                // The pause menu handles input only while paused; the same edge tests as the
                // game-over menu move the selection between 0 and 3.
                if (ToolSet.gameState == ToolSet.GameState.Paused)
                {
                    // The wave only advances while paused, since it feeds the pause shader alone.
                    MoveWave(gameTime);
                    if ((ToolSet.pgps.IsButtonUp(Buttons.DPadDown) && ToolSet.gps.IsButtonDown(Buttons.DPadDown)) || (ToolSet.gps.ThumbSticks.Left.Y < -.5 && ToolSet.pgps.ThumbSticks.Left.Y >= -.5))
                    {
                        if (PAUSEOPTIONINDEX < 3)
                        {
                            PAUSEOPTIONINDEX++;
                            SoundManager.Play(1);
                        }
                    }

                    if ((ToolSet.pgps.IsButtonUp(Buttons.DPadUp) && ToolSet.gps.IsButtonDown(Buttons.DPadUp)) || (ToolSet.gps.ThumbSticks.Left.Y > .5 && ToolSet.pgps.ThumbSticks.Left.Y <= .5))
                    {
                        if (PAUSEOPTIONINDEX > 0)
                        {
                            PAUSEOPTIONINDEX--;
                            SoundManager.Play(1);
                        }
                    }

                    if (ToolSet.pgps.IsButtonUp(Buttons.A) && ToolSet.gps.IsButtonDown(Buttons.A))
                    {
                        switch (PAUSEOPTIONINDEX)
                        {
                            case 0:
                                // Resume only changes the state; nothing else is reset.
                                ToolSet.gameState = ToolSet.GameState.Running;
                                PAUSEOPTIONINDEX = 0;
                                break;

                            case 1:
                                // Restart mirrors game-over retry but also sets the state to
                                // Running so play resumes at once.
                                ToolSet.SCORE_ACTUAL = 0;
                                ToolSet.SCORE_DISPLAYER = 0;
                                ToolSet.PENALTY_DISPLAYER = 0;
                                ToolSet.SHOWTUTORIAL = false;
                                ToolSet.TUTORIALINDEX = 0;
                                player.Die(true);

                                if (ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
                                    ToolSet.LEVEL.ResetAll(ToolSet.STAGENUMBER);
                                else
                                    ToolSet.LEVEL.ResetAll(0);

                                ToolSet.LEVEL.SetStage();


                                ToolSet.gameState = ToolSet.GameState.Running;
                                SoundManager.Play(3);
                                PAUSEOPTIONINDEX = 0;
                                break;

                            case 2:
                                // Cycles the music choice, wrapping past BGMCOUNT to 0: in the
                                // full game 5 goes back to 0. The game stays paused and the level
                                // is told to re-check its music.
                                if (ToolSet.BGMINDEX < ToolSet.BGMCOUNT)
                                    ToolSet.BGMINDEX++;
                                else
                                    ToolSet.BGMINDEX = 0;
                            
                                SoundManager.Play(1);
                                ToolSet.LEVEL.ForceCheckMusic();
                                break;

                            case 3:
                                // Quit clears the score and tutorial index, kills the player and
                                // resets the level to stage 0 before showing the title.
                                ToolSet.SCORE_ACTUAL = 0;
                                ToolSet.SCORE_DISPLAYER = 0;
                                ToolSet.PENALTY_DISPLAYER = 0;
                                ToolSet.TUTORIALINDEX = 0;

                                player.Die(true);
                                ToolSet.LEVEL.ResetAll(0);
                                titleMenu.Reset();
                                ToolSet.gameState = ToolSet.GameState.Title;

                                SoundManager.Play(3);
                                PAUSEOPTIONINDEX = 0;
                                break;
                        }

                    }
                }
                #endregion
                else //spawn game stuff
                {
                    // Outside the pause the level advances every frame, including on the title and
                    // game-over screens; the skull texture stops scrolling while the wall is
                    // damaging.
                    ToolSet.LEVEL.Update(gameTime);

                    if (!ToolSet.SkullWallDamaging)
                        MoveSkull(gameTime);
                }

                // The rainbow and the level background keep moving in every state, including the
                // pause.
                MoveRainbow(gameTime);

                ToolSet.LEVEL.UpdateBG(gameTime);

                //this handles those annoying score counter deals
                if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH)
                {
                    // Boss rush sets its displayed score directly, so the counting animation is
                    // skipped there.
                    ScoreDisplayChange(gameTime);
                }
                

                // Saving this frame's state as the previous one must come last, or the edge tests
                // next frame would compare a frame with itself.
                ToolSet.pgps = ToolSet.gps;
            }
            else
            {
                // When focus is lost only the music is paused; input, the level and the animations
                // are not updated at all until focus returns.
                if (SoundManager.bgm != null)
                {
                    if (SoundManager.bgm.IsPlaying == true)
                    {
                        SoundManager.bgm.Pause();
                        resumeMusic = true;
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Each step adds 0.005 radians to the phase and wraps it at 2π, about 1257 steps per
        /// cycle, then recomputes wave as 8 * sin of the phase.
        /// </summary>
        private void MoveWave(GameTime gameTime)
        {
            waveTimer += gameTime.ElapsedGameTime.Milliseconds;

            if (waveTimer > waveSpeed)
            {
                waveTimer -= waveSpeed;

                if (wave1 < MathHelper.TwoPi)
                    wave1 += .005f;
                else
                    wave1 = 0;

                wave = (float)Math.Sin(wave1) * 8;
            }
        }

        /// <summary>
        /// Skipped entirely during game over, so Start and B do nothing there. It respawns the
        /// player whenever play is running without an active player.
        /// </summary>
        private void PauseGameCheck()
        {
            if (ToolSet.GAMEOVER == false)
            {
                if (ToolSet.gameState == ToolSet.GameState.Running && player.isActive == false)
                {
                    player.Spawn();
                }

                if (ToolSet.pgps.IsButtonUp(Buttons.Start) && ToolSet.gps.IsButtonDown(Buttons.Start))
                {
                    if (ToolSet.gameState == ToolSet.GameState.Running)
                    {
                        // Start during a tutorial skips the tutorial instead of pausing.
                        if (ToolSet.SHOWTUTORIAL == true)
                            ToolSet.LEVEL.SkipTutorial();
                        else
                        {
                            ToolSet.gameState = ToolSet.GameState.Paused;
                            SoundManager.Play(4);
                        }
                    }
                    else if (ToolSet.gameState == ToolSet.GameState.Paused)
                    {
                        ToolSet.gameState = ToolSet.GameState.Running;
                        PAUSEOPTIONINDEX = 0;
                    }


                }

                // B only resumes; it never opens the pause menu.
                if (ToolSet.pgps.IsButtonUp(Buttons.B) && ToolSet.gps.IsButtonDown(Buttons.B) && ToolSet.gameState == ToolSet.GameState.Paused)
                {
                    ToolSet.gameState = ToolSet.GameState.Running;
                    PAUSEOPTIONINDEX = 0;
                }
            }
        }

        /// <summary>
        /// Y steps down 0.01 from 2 and wraps back to 2 once it is at or below 0.01, about 200
        /// steps; X steps up 0.02 and wraps to 0 at 1.98, about 100 steps.
        /// </summary>
        private void MoveRainbow(GameTime gameTime)
        {
            rainbowTimer += gameTime.ElapsedGameTime.Milliseconds;

            if (rainbowTimer > rainbowSpeed)
            {
                rainbowTimer -= rainbowSpeed;

                if (rainbowPosition.Y > .01)
                    rainbowPosition.Y -= .01f;
                else
                    rainbowPosition.Y = 2;

                if (rainbowPosition.X < 1.98)
                    rainbowPosition.X += .02f;
                else
                    rainbowPosition.X = 0;
            }
        }

        /// <summary>
        /// Same scheme as MoveRainbow with a tenth of the step: 0.001 on Y and 0.002 on X, so each
        /// wrap takes about ten times as many steps.
        /// </summary>
        private void MoveSkull(GameTime gameTime)
        {
            skullTimer += gameTime.ElapsedGameTime.Milliseconds;

            if (skullTimer > skullSpeed)
            {
                skullTimer -= skullSpeed;

                if (skullPosition.Y > .001)
                    skullPosition.Y -= .001f;
                else
                    skullPosition.Y = 2;

                if (skullPosition.X < 1.998)
                    skullPosition.X += .002f;
                else
                    skullPosition.X = 0;
            }
        }

        /// <summary>
        /// Moves the displayed score toward the actual one, stepping by 1, 11, 111 and so on
        /// depending on the remaining gap, and snaps to the exact value when a step would
        /// overshoot. From 0 toward 5000: three steps of 1111 reach 3333, one more reaches 4444,
        /// steps of 111 reach 4999, and the last tick sets 5000.
        /// </summary>
        private void ScoreDisplayChange(GameTime gameTime)
        {
            scoreChangeTimer += gameTime.ElapsedGameTime.Milliseconds;
            scoreDifference = (long)(ToolSet.SCORE_ACTUAL - ToolSet.SCORE_DISPLAYER);

            // The increment is recomputed every call, even when the timer has not expired, so it
            // always matches the current gap.
            if (scoreDifference < 9)
                scoreChangeIncrement = 1;
            else if (scoreDifference < 99)
                scoreChangeIncrement = 11;
            else if (scoreDifference < 999)
                scoreChangeIncrement = 111;
            else if (scoreDifference < 9999)
                scoreChangeIncrement = 1111;
            else if (scoreDifference < 99999)
                scoreChangeIncrement = 11111;
            else if (scoreDifference < 999999)
                scoreChangeIncrement = 111111;
            else
                scoreChangeIncrement = 1111111;

            if (scoreChangeTimer > scoreChangeSpeed)
            {
                scoreChangeTimer -= scoreChangeSpeed;

                // A step is taken only while the display stays below the actual score minus one
                // increment; otherwise, including when the actual score has dropped below the
                // display, the display is set equal to it.
                if ((long)ToolSet.SCORE_DISPLAYER < (long)ToolSet.SCORE_ACTUAL - scoreChangeIncrement)
                   ToolSet.SCORE_DISPLAYER += (ulong)scoreChangeIncrement;
                else
                {
                    if (ToolSet.SCORE_DISPLAYER != ToolSet.SCORE_ACTUAL)
                        ToolSet.SCORE_DISPLAYER = ToolSet.SCORE_ACTUAL;
                }
            }
        }


        /// <summary>
        /// Kept public; Update calls it only while the state is Running.
        /// </summary>
        public void CheckCollision()
        {
            player.CheckCollision(ToolSet.LEVEL);
        }

        /// <summary>
        /// Everything before the first switch to the screen is drawn into ShaderRenderTarget, which
        /// is then composited onto the screen or onto the pause or skull target; the player and
        /// later passes draw onto that same destination, and the final section runs only outside
        /// the title.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            #region DRAW BG AND BLACK
            GraphicsDevice.SetRenderTarget(ShaderRenderTarget);
            GraphicsDevice.Clear(Color.Gray);

            // The level background goes first with the default sprite shader, below every tinted
            // layer.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            ToolSet.LEVEL.DrawBackground(spriteBatch, gameTime);
            spriteBatch.End();

            if (ToolSet.gameState != ToolSet.GameState.Title)
            {
                // Immediate mode makes the applied pass take effect for the draws that follow
                // inside this batch.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointWrap, DepthStencilState.None, RasterizerState.CullNone);

                effect_objectWhite.Parameters[0].SetValue(ToolSet.colorWhite);
                effect_objectWhite.CurrentTechnique.Passes[0].Apply();
                ToolSet.LEVEL.DrawWhite(gameTime, spriteBatch);
                player.DrawWeapon(spriteBatch);
                titleMenu.DrawHighScores(spriteBatch);
                spriteBatch.End();
            }
            else if (ToolSet.gameState == ToolSet.GameState.Title)
            {
                // On the title the menu and high scores use the rainbow text shader instead of the
                // white object pass.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointWrap, DepthStencilState.None, RasterizerState.CullNone);

                effect_rainbowTextColor.Parameters[0].SetValue(ToolSet.colorWhite);
                effect_rainbowTextColor.CurrentTechnique.Passes[0].Apply();
                titleMenu.Draw(gameTime, spriteBatch);
                titleMenu.DrawHighScores(spriteBatch);
                spriteBatch.End();
            }

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Only layer-6 particles belong in the offscreen scene; layer 5 is drawn later above
            // the coloured objects.
            foreach (ParticleSystem ps in ToolSet.ParticleEmitterArray)
            {
                if (ps != null)
                {
                    if (ps.layer == 6)
                        ps.Draw(spriteBatch, gameTime);
                }
            }

            spriteBatch.End();

            // Leaves the offscreen scene so it can be used as a texture below.
            GraphicsDevice.SetRenderTarget(null);

            // While paused the finished frame is captured for the pause shader; while running with
            // the skull wall it is captured for the skull shader; otherwise it goes straight to
            // the screen.
            if (ToolSet.gameState == ToolSet.GameState.Paused) //capture final image for pause effect
                GraphicsDevice.SetRenderTarget(PauseRenderTarget);
            else if (ToolSet.gameState == ToolSet.GameState.Running && ToolSet.SkullWallActive)
                GraphicsDevice.SetRenderTarget(SkullRenderTarget);

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            // Parameters are set by index, so their order must match the order in which the effect
            // declares them.
            effect_screenColor.Parameters[1].SetValue(rainbowPosition);
            effect_screenColor.Parameters[2].SetValue(rainbowDimensions);

            effect_screenColor.CurrentTechnique.Passes[0].Apply();
            // Texture slot 1 is set after Apply and before the Immediate-mode draw so the shader
            // samples the rainbow alongside the scene in slot 0.
            GraphicsDevice.Textures[1] = rainbowTexture;
            spriteBatch.Draw(ShaderRenderTarget, Vector2.Zero, new Color(0, 0, 0, 0));

            spriteBatch.End();

            if (ToolSet.gameState != ToolSet.GameState.Title)
            {
                // In Immediate mode each Apply swaps the shader between the draws that follow, so
                // blue, yellow, red and green objects each get their own tint within one batch.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointWrap, DepthStencilState.None, RasterizerState.CullNone);
                effect_objectBlue.Parameters[0].SetValue(ToolSet.colorBlue);
                effect_objectBlue.CurrentTechnique.Passes[0].Apply();
                ToolSet.LEVEL.DrawBlue(gameTime, spriteBatch);

                effect_objectYellow.Parameters[0].SetValue(ToolSet.colorYellow);
                effect_objectYellow.CurrentTechnique.Passes[0].Apply();
                ToolSet.LEVEL.DrawYellow(gameTime, spriteBatch);

                effect_objectRed.Parameters[0].SetValue(ToolSet.colorRed);
                effect_objectRed.CurrentTechnique.Passes[0].Apply();
                ToolSet.LEVEL.DrawRed(gameTime, spriteBatch);

                effect_objectGreen.Parameters[0].SetValue(ToolSet.colorGreen);
                effect_objectGreen.CurrentTechnique.Passes[0].Apply();
                ToolSet.LEVEL.DrawGreen(gameTime, spriteBatch);
                spriteBatch.End();
            }
            #endregion

            #region DRAW RAINBOW ROAD
            
            if (ToolSet.gameState == ToolSet.GameState.Title)
            {
                // The logo is drawn last on the title screen so it sits above the composited
                // scene.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointWrap, DepthStencilState.None, RasterizerState.CullNone);

                effect_return.CurrentTechnique.Passes[0].Apply();
                titleMenu.DrawLogo(spriteBatch);

                spriteBatch.End();
            }
            else
            {
                // Layer-5 particles go above the coloured objects but below the player.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                foreach (ParticleSystem ps in ToolSet.ParticleEmitterArray)
                {
                    if (ps != null)
                    {
                        if (ps.layer == 5)
                            ps.Draw(spriteBatch, gameTime);
                    }
                }

                spriteBatch.End();
            }

            #endregion

            #region DRAW PLAYER
            // Everything from here to the end, including the skull, pause and level text, is
            // skipped on the title screen.
            if (ToolSet.gameState != ToolSet.GameState.Title)
            {
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointWrap, DepthStencilState.None, RasterizerState.CullNone);

                // Parameter 0 receives player.drawWhite and parameter 1 player.colorDisplay before
                // the player is drawn.
                effect_playerColor.Parameters[0].SetValue(player.drawWhite);
                effect_playerColor.Parameters[1].SetValue(player.colorDisplay);
                effect_playerColor.CurrentTechnique.Passes[0].Apply();
                player.Draw(spriteBatch);

                spriteBatch.End();
            #endregion

                // Returns to the screen so the captured pause or skull frame can be post-processed
                // onto it.
                GraphicsDevice.SetRenderTarget(null);

                #region DRAW SKULL
                // The captured frame is redrawn through the skull-wall shader with the wall's
                // start, end, scroll position, transparency and state flags, with the skull
                // texture in slot 1.
                if (ToolSet.SkullWallActive)
                {
                    effect_skullWall.Parameters[1].SetValue(ToolSet.SkullWallStart);
                    effect_skullWall.Parameters[2].SetValue(ToolSet.SkullWallEnd);
                    effect_skullWall.Parameters[3].SetValue(skullPosition);
                    effect_skullWall.Parameters[4].SetValue(ToolSet.SkullWallTransparency);
                    effect_skullWall.Parameters[5].SetValue(ToolSet.SkullWallDamaging);
                    effect_skullWall.Parameters[6].SetValue(ToolSet.SkullWallFlashing);

                    spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                    effect_skullWall.CurrentTechnique.Passes[0].Apply();
                    GraphicsDevice.Textures[1] = skullTexture;
                    spriteBatch.Draw(SkullRenderTarget, Vector2.Zero, new Color(0, 0, 0, 0));
                    spriteBatch.End();
                }
                #endregion

                if (ToolSet.gameState == ToolSet.GameState.Paused)
                {
                    #region DRAW PAUSE
                    // The paused frame is redrawn with the pause texture in slot 1, shaded by the
                    // player's colour index and the current wave value.
                    GraphicsDevice.SetRenderTarget(null);

                    spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                    effect_paused.Parameters[1].SetValue(player.colorIndex);
                    effect_paused.Parameters[2].SetValue(wave);

                    effect_paused.CurrentTechnique.Passes[0].Apply();
                    GraphicsDevice.Textures[1] = pauseTexture;

                    spriteBatch.Draw(PauseRenderTarget, Vector2.Zero, new Color(0, 0, 0, 0));

                    spriteBatch.End();

                    spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointWrap, DepthStencilState.None, RasterizerState.CullNone);

                    // Unselected options are drawn at 0.4 and the selection at 0.8 in every
                    // channel, alpha included.
                    Color transparentColor = new Color(.4f, .4f, .4f, .4f);
                    Color opaqueColor = new Color(.8f, .8f, .8f, .8f);


                    // Each option is drawn dim only when not selected, and the switch below draws
                    // the selected one bright, so no label is drawn twice.
                    if (PAUSEOPTIONINDEX != 0)
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("resume"), new Vector2(240, 400), transparentColor);

                    if (PAUSEOPTIONINDEX != 1)
                    {
                        if (ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("restart level"), new Vector2(240, 445), transparentColor);
                        else
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("restart"), new Vector2(240, 445), transparentColor);
                    }

                    if (PAUSEOPTIONINDEX != 2)
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("change bgm : "), new Vector2(240, 490), transparentColor);

                    // The current track name is always drawn dim and, when the music option is
                    // selected, drawn again brighter on top.
                    spriteBatch.DrawString(ToolSet.spriteFontSmall2, ToolSet.BGMSTRING, new Vector2(585, 490), transparentColor);

                    if (PAUSEOPTIONINDEX != 3)
                        spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("quit to main menu"), new Vector2(240, 535), transparentColor);




                    switch (PAUSEOPTIONINDEX)
                    {
                        case 0:
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("resume"), new Vector2(240, 400), opaqueColor);
                            break;

                        case 1:
                            if (ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("restart level"), new Vector2(240, 445), opaqueColor);
                            else
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("restart"), new Vector2(240, 445), opaqueColor);
                            break;

                        case 2:
                            // Trial players get a note about the music choice only while that
                            // option is highlighted.
                            if (Guide.IsTrialMode == true)
                                spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("more songs available in full game"), new Vector2(170, 600), opaqueColor);

                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("change bgm : "), new Vector2(240, 490), opaqueColor);
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, ToolSet.BGMSTRING, new Vector2(585, 490), opaqueColor);
                            break;

                        case 3:
                            spriteBatch.DrawString(ToolSet.spriteFontSmall2, ("quit to main menu"), new Vector2(240, 535), opaqueColor);
                            break;
                    }


                    spriteBatch.End();
                    #endregion
                }

                // Level text is hidden while paused so it cannot overlap the pause menu.
                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointWrap, DepthStencilState.None, RasterizerState.CullNone);
                if (ToolSet.gameState != ToolSet.GameState.Paused)
                    ToolSet.LEVEL.DrawText(spriteBatch);

                spriteBatch.End();
            }
        }




    }
}
