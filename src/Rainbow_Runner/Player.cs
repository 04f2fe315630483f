/*
 * Drives a side-scrolling player: it reads the gamepad each frame, runs a jump/fall/land state
 * machine against a fixed floor line, and fires pooled bullets along the aiming stick. Update is
 * the per-frame entry point and calls JumpHandle, FallHandle, ColorChange and FireUpdate in that
 * order; CheckCollision and Draw are called from outside. Much game state lives in the static
 * ToolSet (level, experience, lives, game type, gamepad states), which this class reads and
 * changes. Load must run before Update because it fills the bullet pool. Spawn starts a run; Die
 * and Respawn handle losing a life.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Rainbow_Runner
{
    class Player
    {
        /// <summary>
        /// Anchor point of the player; the sprite is drawn at position minus half of
        /// spriteDimensions, and bounds and attackPosition are derived from it each Update.
        /// </summary>
        public Vector2 position;
        /// <summary>
        /// Recomputed at the start of each active Update as position minus (81, 81), truncated to
        /// whole pixels; also the origin for trail and death particles.
        /// </summary>
        public Vector2 topLeft;
        Vector2 attackPosition;
        public RainbowTrail particle_rainbowTrail;
        public PixelExplosion particle_pixelDeath;
        public BulletTrail[] particle_bulletTrail;
        /// <summary>
        /// bounds is swapped each Update between boundsStandard (20x90) and boundsJump (20x50, used
        /// while jump &gt; 0), then moved to topLeft plus boundsOffset.
        /// </summary>
        public Rectangle bounds, boundsStandard, boundsJump;
        /// <summary>
        /// boundsOffset (90, 40) from topLeft places the hitbox at position.X + 9 and position.Y -
        /// 41 for a 162x162 sprite.
        /// </summary>
        private Point boundsOffset, spriteDimensions;
        /// <summary>
        /// The point bullets are fired from: 30 pixels right of position, same height.
        /// </summary>
        Point attackOffset = new Point(30, 0);
        public Sprite sprite;
        private Sprite runSprite, jumpSprite, fallSprite, landSprite;
        private PixelSprite currentMap, runMap, jumpMap, fallMap, landMap;
        public bool isActive;
        float jump, gravity;
        public float vSpeed;
        /// <summary>
        /// Only raises the level outside BOSSRUSH and WALLRUN; the level-up banner is not shown
        /// while the life-up banner is up, so the two never overlap, but the level still rises and
        /// the sound still plays.
        /// </summary>
        void LevelUp()
        {
            if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH && ToolSet.GAMETYPE != ToolSet.GameType.WALLRUN)
            {
                ToolSet.PARAM_LEVEL++;
                if (!ToolSet.ShowLifeUp)
                {
                    ToolSet.ShowLevelUp = true; ToolSet.ShowLevelDown = false;
                    ToolSet.ShowLevelTimer = 128f;
                }
                SoundManager.Play(8);
            }
        }

        public bool isAlive;
        #region Sorters
        Game game;
        private enum ActionIndex
        {
            Running,
            Jumping,
            Falling,
            Landing
        }
        private ActionIndex actionIndex;
        #region jumping
        /// <summary>
        /// True from Spawn or Respawn until the first landing; while set, the player cannot trigger
        /// a jump, moves right 10 pixels per frame and is not yet alive, since Land is what sets
        /// isAlive.
        /// </summary>
        private bool initialJump;
        #endregion

        #region shooting
        Vector2 shotRingOffset = new Vector2(-15, -10);
        Bullet[] bulletList;
        /// <summary>
        /// Filled by FireUpdate with the indices of inactive bullets; entry 0 is the lowest free
        /// index and is the one that gets fired.
        /// </summary>
        private int[] bulletsToShoot;
        /// <summary>
        /// Count of free bullets found in the current FireUpdate pass.
        /// </summary>
        int bulletShootIndex;
        private int bulletFireTimer, bulletFireDelay;
        /// <summary>
        /// Aiming stick, taken from the right stick, or from the left one in southpaw mode, with Y
        /// negated to match screen coordinates where Y grows downward.
        /// </summary>
        Vector2 rightStick;
        /// <summary>
        /// Cleared on every shot and set again only when bulletFireTimer passes bulletFireDelay,
        /// which limits the fire rate while the stick is held.
        /// </summary>
        bool canFire = true;
        #endregion

        #region Buttons
        Buttons
            button_Jump0,
            button_Jump1,
            button_Jump2,
            button_Jump3,
            button_Jump4,
            button_Jump5,
            button_Jump6,
            button_Jump7,
            button_Blue,
            button_Yellow,
            button_Red,
            button_Green;
        #endregion

        /// <summary>
        /// Minimum number of free bullets needed before a shot is allowed; set to 1 by SetWeapon.
        /// </summary>
        int shotCount;
        float bulletSpeedMod;
        float moveSpeed;
        int SPD = 6;
        #region colorSorters
        /// <summary>
        /// 0 means no color chosen yet; 1 to 4 are blue, yellow, red and green. Enemy contact
        /// compares this with the enemy's colorIndex.
        /// </summary>
        public int colorIndex;
        /// <summary>
        /// The displayed color, eased from previousColor toward nextColor by ColorChange instead of
        /// jumping straight to it.
        /// </summary>
        public Vector3 colorDisplay;
        public Vector3 previousColor;
        Vector3 nextColor;
        int colorChangeTimer, colorChangeDelay = 1;
        #endregion

        #region respawn
        private int respawnTimer, respawnDelay;
        /// <summary>
        /// Half of one pixel-map cell, added to each particle position so particles start at the
        /// cell center instead of its corner.
        /// </summary>
        Vector2 halfPixel = new Vector2(ToolSet.pixelSize / 2, ToolSet.pixelSize / 2);
        #endregion

        #endregion
        #region Jump settings
        float jumpStrength = 30, //this determines the jump strength
            gravityModder = 1.5f, //this determines the speed at which the player accelerates downward
            gravityLimit = 80; //this sets the maximum movement down speed
        int releaseLimit = 2, //this sets the timer to determine if the button is being held down or not for jump fix
            releaseFix = 3; //this sets the amount of the jump strength taken away when the jump button is released after the releaseLimit timer has elapsed
        #endregion Jump settings
        Vector2 startPosition;
        /// <summary>
        /// True until the first landing after Spawn; ColorChange is skipped while it is set.
        /// </summary>
        bool firstJump;
        public bool drawWhite;

        int bulletCount = 20;
        /// <summary>
        /// Frames of post-respawn invulnerability left; while above zero, enemy and boss hits are
        /// ignored and the sprite flashes through drawWhite.
        /// </summary>
        int invulnerabilityCount;

        /// <summary>
        /// FloorPoint minus position.Y, the height above the floor; for example FloorPoint 500 and
        /// Y 420 give 80.
        /// </summary>
        public float distanceFromRainbow;

        /// <summary>
        /// Creates the particle systems, sprites and pixel maps but no bullets; Load must be called
        /// before the first Update, since FireUpdate reads bulletList entries that SetWeapon
        /// creates.
        /// </summary>
        public Player(Vector2 position, Game game)
        {
            this.game = game;
            startPosition = position;
            this.position = position;
            
            particle_rainbowTrail = new RainbowTrail(game, 300);
            particle_pixelDeath = new PixelExplosion(game, 50);

            bulletList = new Bullet[bulletCount];
            bulletsToShoot = new int[bulletCount];
            particle_bulletTrail = new BulletTrail[bulletCount];
            for (int I = 0; I < bulletCount; I++)
                particle_bulletTrail[I] = new BulletTrail(game, 20);
            
            runSprite = new Sprite("player_run", 10, new Point(5, 2),false);
            jumpSprite = new Sprite("player_jump", 7, new Point(4, 2),false);
            fallSprite = new Sprite("player_fall", 1, new Point(1, 1), false);
            landSprite = new Sprite("player_land", 7, new Point(4, 2), false);

            // Each PixelSprite has the same frame count as its matching Sprite (10, 7, 1, 7),
            // because Update and Die index pixelArrayList with sprite.frameIndex.
            runMap = new PixelSprite(10, "player", "run");
            jumpMap = new PixelSprite(7, "player", "jump");
            fallMap = new PixelSprite(1, "player", "fall");
            landMap = new PixelSprite(7, "player", "land");

            sprite = jumpSprite;
            boundsStandard = new Rectangle(0, 0, 20, 90);
            boundsJump = new Rectangle(0, 0, 20, 50);
            bounds = boundsStandard;
            boundsOffset = new Point(90, 40);

            // Half of this (81, 81) is subtracted from position to get topLeft.
            spriteDimensions = new Point(162, 162);

            // Copied once here, so later changes to ToolSet.respawnDelay do not reach an existing
            // player.
            respawnDelay = ToolSet.respawnDelay;
        }
        /// <summary>
        /// Maps jump and color buttons for control types 1 to 3. Only type 3 assigns button_Jump4
        /// to button_Jump7, and JumpHandle reads those four only when the type is 3.
        /// </summary>
        public void SetButtons()
        {
            switch (ToolSet.OPTION_CONTROLTYPE)
            {
                // Any other control type leaves the current button fields as they were.
                default:

                    break;
                case 1:
                    button_Jump0 = Buttons.RightTrigger;
                    button_Jump1 = Buttons.LeftTrigger;
                    button_Jump2 = Buttons.RightShoulder;
                    button_Jump3 = Buttons.LeftShoulder;
                    button_Blue = Buttons.X;
                    button_Yellow = Buttons.Y;
                    button_Red = Buttons.B;
                    button_Green = Buttons.A;
                    break;
                case 2:
                    button_Jump0 = Buttons.X;
                    button_Jump1 = Buttons.Y;
                    button_Jump2 = Buttons.B;
                    button_Jump3 = Buttons.A;
                    button_Blue = Buttons.LeftShoulder;
                    button_Yellow = Buttons.LeftTrigger;
                    button_Red = Buttons.RightTrigger;
                    button_Green = Buttons.RightShoulder;
                    break;
                case 3:
                    button_Jump0 = Buttons.X;
                    button_Jump1 = Buttons.Y;
                    button_Jump2 = Buttons.B;
                    button_Jump3 = Buttons.A;
                    button_Jump4 = Buttons.RightTrigger;
                    button_Jump5 = Buttons.LeftTrigger;
                    button_Jump6 = Buttons.RightShoulder;
                    button_Jump7 = Buttons.LeftShoulder;
                    button_Blue = Buttons.DPadLeft;
                    button_Yellow = Buttons.DPadUp;
                    button_Red = Buttons.DPadRight;
                    button_Green = Buttons.DPadDown;
                    break;
            }
        }
        /// <summary>
        /// Starts a run from startPosition, already in the jump state with jump set to
        /// jumpStrength, so the first landing through Land clears initialJump and makes the player
        /// alive. It also rebinds buttons from the current options and sets isActive so Update
        /// starts running.
        /// </summary>
        public void Spawn()
        {
            SetButtons();
            position = startPosition;
            gravity = 0;
            jump = 0;
            isActive = true;
            initialJump = true;
            firstJump = true;
            SoundManager.Play(6);
            actionIndex = ActionIndex.Jumping;
            // Shifts Y by 15 (half of jumpStrength 30) before the upward speed takes over.
            position.Y += jumpStrength / 2;
            jump = jumpStrength;
            jumpSprite.stopPlaying();
            sprite = jumpSprite;
            jumpSprite.startPlaying();
            sprite.startPlaying();
        }
        /// <summary>
        /// Loads all sprites and pixel maps, then builds the bullet pool; sprites must be loaded
        /// before Draw uses them.
        /// </summary>
        public void Load(DrawManager drawManager)
        {
            runSprite.Load(drawManager);
            jumpSprite.Load(drawManager);
            fallSprite.Load(drawManager);
            landSprite.Load(drawManager);

            runMap.Load(drawManager);
            jumpMap.Load(drawManager);
            fallMap.Load(drawManager);
            landMap.Load(drawManager);

            SetWeapon();
        }
        /// <summary>
        /// Replaces every pool entry with a new Bullet, so any bullet in flight is dropped, and
        /// resets fire delay 7, one shot per volley and bullet speed 22.
        /// </summary>
        public void SetWeapon()
        {
            for (int I = 0; I < bulletList.Length; I++)
                bulletList[I] = new Bullet(0, game);
            bulletFireDelay = 7;
            shotCount = 1;
            bulletSpeedMod = 22;
        }
        /// <summary>
        /// Does three jobs in one pass over the pool: gathers free indices, moves active bullets
        /// and feeds each active bullet's trail, then fires one bullet if the stick is tilted far
        /// enough.
        /// </summary>
        public void FireUpdate(GameTime gameTime)
        {
            bulletShootIndex = 0;
                if (!ToolSet.OPTION_SOUTHPAW)
                    rightStick = ToolSet.gps.ThumbSticks.Right;
                else
                    rightStick = ToolSet.gps.ThumbSticks.Left;
                rightStick.Y *= -1;
                // Updating bullets here means they keep moving even while the player is dead,
                // since only the firing step checks isAlive.
                for (int I = 0; I < bulletList.Length; I++)
                {
                    if (!bulletList[I].isActive)
                    {
                        bulletsToShoot[bulletShootIndex] = I; bulletShootIndex++;
                    }
                    else
                    {
                        bulletList[I].Update(gameTime);
                        particle_bulletTrail[I].AddParticles(bulletList[I].position);
                    }
                }
                // Fires when at least shotCount bullets are free, the player is alive and |x| +
                // |y| of the stick is above 0.4; for example (0.3, 0.2) gives 0.5 and fires, while
                // (0.2, 0.1) gives 0.3 and does not.
                if (bulletShootIndex >= shotCount && isAlive && Math.Abs(rightStick.X) + Math.Abs(rightStick.Y) > 0.4f)
                {
                    // After normalizing, the bullet velocity is 22 pixels per update in the aimed
                    // direction, whatever the tilt.
                    rightStick.Normalize();
                    if (canFire)// this boolean keeps the player from firing while the player holds down the right stick
                    {
                        bulletList[bulletsToShoot[0]].Fire(attackPosition, bulletSpeedMod * rightStick);
                        bulletFireTimer = 0;
                    }
                    canFire = false;
                }
            // The timer counts calls. After a shot it is 1 at the end of that call; it reaches 8
            // seven calls later, resets and re-enables firing, so a held stick fires every 8th
            // call.
            bulletFireTimer++;
            if (bulletFireTimer > bulletFireDelay)
            { bulletFireTimer = 0; canFire = true; }
            
        }
        /// <summary>
        /// Handles color selection and the fade. A color button counts only when gps reports it
        /// down and pgps reports it up; if several are pressed together, the later checks win
        /// (green over red over yellow over blue). Each change restarts the fade from the current
        /// displayed color.
        /// </summary>
        public void ColorChange(GameTime gameTime)
        {
            if (colorIndex != 1 && ToolSet.gps.IsButtonDown(button_Blue) && ToolSet.pgps.IsButtonUp(button_Blue))
            {
                colorIndex = 1;
                previousColor = colorDisplay;
                nextColor = ToolSet.colorBlue;
            }
            if (colorIndex != 2 && ToolSet.gps.IsButtonDown(button_Yellow) && ToolSet.pgps.IsButtonUp(button_Yellow))
            {
                colorIndex = 2;
                previousColor = colorDisplay;
                nextColor = ToolSet.colorYellow;
            }
            if (colorIndex != 3 && ToolSet.gps.IsButtonDown(button_Red) && ToolSet.pgps.IsButtonUp(button_Red))
            {
                colorIndex = 3;
                previousColor = colorDisplay;
                nextColor = ToolSet.colorRed;
            }
            if (colorIndex != 4 && ToolSet.gps.IsButtonDown(button_Green) && ToolSet.pgps.IsButtonUp(button_Green))
            {
                colorIndex = 4;
                previousColor = colorDisplay;
                nextColor = ToolSet.colorGreen;
            }
            // With colorChangeDelay 1 ms, any frame longer than 1 ms advances the fade, so in
            // practice it steps once per call.
            colorChangeTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (colorChangeTimer > colorChangeDelay)
            {
                colorChangeTimer = 0;
                // Each channel moves by (next - previous) / colorTransitionTime per step and snaps
                // to the target once it is within one step. Example: previous 0, next 1,
                // transition time 10 gives steps of 0.1 until the display reaches 0.9 or more,
                // then it is set to 1. Equal values go straight to the else branch and snap.
                if ((nextColor.X > previousColor.X && colorDisplay.X < nextColor.X - (nextColor.X - previousColor.X) / ToolSet.colorTransitionTime) || (nextColor.X < previousColor.X && colorDisplay.X > nextColor.X - (nextColor.X - previousColor.X) / ToolSet.colorTransitionTime))
                    colorDisplay.X += (nextColor.X - previousColor.X) / ToolSet.colorTransitionTime;
                else
                    colorDisplay.X = nextColor.X;
                if ((nextColor.Y > previousColor.Y && colorDisplay.Y < nextColor.Y - (nextColor.Y - previousColor.Y) / ToolSet.colorTransitionTime) || (nextColor.Y < previousColor.Y && colorDisplay.Y > nextColor.Y - (nextColor.Y - previousColor.Y) / ToolSet.colorTransitionTime))
                    colorDisplay.Y += (nextColor.Y - previousColor.Y) / ToolSet.colorTransitionTime;
                else
                    colorDisplay.Y = nextColor.Y;
                if ((nextColor.Z > previousColor.Z && colorDisplay.Z < nextColor.Z - (nextColor.Z - previousColor.Z) / ToolSet.colorTransitionTime) || (nextColor.Z < previousColor.Z && colorDisplay.Z > nextColor.Z - (nextColor.Z - previousColor.Z) / ToolSet.colorTransitionTime))
                    colorDisplay.Z += (nextColor.Z - previousColor.Z) / ToolSet.colorTransitionTime;
                else
                    colorDisplay.Z = nextColor.Z;
            }
        }
        /// <summary>
        /// Runs the action state machine (Running, Jumping, Falling, Landing). The state checks are
        /// sequential ifs, not else-ifs, so one call can go from Jumping to Falling and test Land
        /// in the same frame.
        /// </summary>
        public void JumpHandle()
        {
            // Once distanceFromRainbow equals FloorPoint it keeps that value on later calls
            // instead of being recomputed.
            if (distanceFromRainbow != ToolSet.FloorPoint)
                distanceFromRainbow = ToolSet.FloorPoint - position.Y;
            else
                distanceFromRainbow = ToolSet.FloorPoint;
            if (actionIndex == ActionIndex.Running || actionIndex == ActionIndex.Landing)//if the player is currently running or landing
            {
                // Jump input is ignored during the spawn jump, and the jump itself also needs the
                // game not to be over and the player to be alive.
                if (!initialJump)
                {//if the player is not in the spawn jump
                    if ((ToolSet.gps.IsButtonDown(button_Jump0) && ToolSet.pgps.IsButtonUp(button_Jump0))
                        || (ToolSet.gps.IsButtonDown(button_Jump1) && ToolSet.pgps.IsButtonUp(button_Jump1))
                        || (ToolSet.gps.IsButtonDown(button_Jump2) && ToolSet.pgps.IsButtonUp(button_Jump2))
                        || (ToolSet.gps.IsButtonDown(button_Jump3) && ToolSet.pgps.IsButtonUp(button_Jump3))
                        || (ToolSet.OPTION_CONTROLTYPE == 3 && ((ToolSet.gps.IsButtonDown(button_Jump4) && ToolSet.pgps.IsButtonUp(button_Jump4))
                        || (ToolSet.gps.IsButtonDown(button_Jump5) && ToolSet.pgps.IsButtonUp(button_Jump5))
                        || (ToolSet.gps.IsButtonDown(button_Jump6) && ToolSet.pgps.IsButtonUp(button_Jump6))
                        || (ToolSet.gps.IsButtonDown(button_Jump7) && ToolSet.pgps.IsButtonUp(button_Jump7)))))
                    {//if the player has pressed the jump button
                        // A jump sets jump to 30 and leaves gravity at 0 from the last landing, so
                        // FallHandle starts by moving the player 30 pixels up.
                        if(!ToolSet.GAMEOVER && isAlive)
                        {
                        SoundManager.Play(6);
                            actionIndex = ActionIndex.Jumping;//set the jumping state
                        position.Y += jumpStrength / 2;//start the player in the air
                        jump = jumpStrength;
                        jumpSprite.stopPlaying();
                        sprite = jumpSprite;
                        jumpSprite.startPlaying();
                        }
                    }
                    if (actionIndex == ActionIndex.Running)//if the player is running
                        sprite.startPlaying();//start the sprite
                }
            }
            if (actionIndex == ActionIndex.Jumping)//if the player is in the jumping state
            {
                // Short-hop rule: if every jump button is up while gravity is between releaseLimit
                // (2) and 27 (jumpStrength 30 minus releaseFix 3), gravity jumps to 27. Upward
                // speed falls to 3 and then turns downward, where it would otherwise have slowed
                // by 1.5 per frame.
                if (ToolSet.OPTION_CONTROLTYPE != 3)
                {
                    if (ToolSet.gps.IsButtonUp(button_Jump0) && ToolSet.gps.IsButtonUp(button_Jump1) && ToolSet.gps.IsButtonUp(button_Jump2) && ToolSet.gps.IsButtonUp(button_Jump3) && gravity > releaseLimit && gravity < jumpStrength - releaseFix && !initialJump)//if the player has released the jump button and has not already be shortened
                    {
                        gravity = jumpStrength - releaseFix;//make the air time a little shorter
                        actionIndex = ActionIndex.Falling;
                    }
                }
                else
                    if (ToolSet.gps.IsButtonUp(button_Jump0) && ToolSet.gps.IsButtonUp(button_Jump1) && ToolSet.gps.IsButtonUp(button_Jump2) && ToolSet.gps.IsButtonUp(button_Jump3)
                        && ToolSet.gps.IsButtonUp(button_Jump4) && ToolSet.gps.IsButtonUp(button_Jump5) && ToolSet.gps.IsButtonUp(button_Jump6) && ToolSet.gps.IsButtonUp(button_Jump7) 
                        && gravity > releaseLimit && gravity < jumpStrength - releaseFix && !initialJump)//if the player has released the jump button and has not already be shortened
                    {
                        gravity = jumpStrength - releaseFix;//make the air time a little shorter
                        actionIndex = ActionIndex.Falling;
                    }
                // When the jump animation ends, the state switches to Falling even if the player
                // is still rising, because the fall is driven by gravity, not by the state.
                if (!sprite.isPlaying)//if the sprite is done
                {
                    actionIndex = ActionIndex.Falling;//set the state to falling
                    fallSprite.stopPlaying();
                    sprite = fallSprite;
                    fallSprite.startPlaying();
                }
            }
            // Landing is only tested in the Falling state, so a jump always lasts at least until
            // the jump animation ends or the button is released.
            if (actionIndex == ActionIndex.Falling)//if the player is falling
            {
                Land();//check to see if the player has landed
                // Once fallSprite is current, nothing here restarts it, so it stays on its frame
                // until Land swaps in landSprite.
                if (sprite != fallSprite)//if the sprite is not on any other sprite
                    if (!sprite.isPlaying)//falling sprite is on one frame so when fall sprite is done, just start it up again until landing occurs
                    {
                        fallSprite.stopPlaying();
                        sprite = fallSprite;
                        fallSprite.startPlaying();
                    }
            }
            if (actionIndex == ActionIndex.Landing)//if the player is in a landing state
            {
                if (!sprite.isPlaying)//if the landing sprite is done
                {
                    actionIndex = ActionIndex.Running;//set the player to start running again
                    runSprite.stopPlaying();
                    sprite = runSprite;
                    runSprite.startPlaying();
                }
            }
        }
        /// <summary>
        /// Ends a jump when the player is at or within one step of the floor: vSpeed is last
        /// frame's net downward speed, so Y &gt;= FloorPoint - vSpeed means the next FallHandle
        /// step would reach the floor.
        /// </summary>
        void Land()
        {
            if (jump > 0 && position.Y >= ToolSet.FloorPoint - vSpeed)//if the player has departed some height and has reached the "floor" set a the height of the player value
            {
                // The first landing after Spawn or Respawn is the point where the player becomes
                // alive and can jump, fire, move and be hit.
                if (initialJump)
                { initialJump = false; isAlive = true; }
                actionIndex = ActionIndex.Landing;//set the player to be landing
                landSprite.stopPlaying();
                sprite = landSprite;
                landSprite.startPlaying();
                if (firstJump)
                    firstJump = false;
                gravity = 0;
                jump = 0;
                // Gravity and jump are both cleared, so vSpeed becomes 0 in the next FallHandle
                // and the player stays on FloorPoint until the next jump.
                position.Y = ToolSet.FloorPoint;//set the player to be on the "floor" this is important because otherwise the player can end up being too high or too low
            }
        }
        /// <summary>
        /// Applies vertical motion as Y += (int)gravity - (int)jump, with gravity growing by 1.5
        /// per frame. With jump 30 the player rises for 20 frames until gravity reaches 30, then
        /// falls faster each frame.
        /// </summary>
        void FallHandle()
        {
            if (actionIndex == ActionIndex.Falling || actionIndex == ActionIndex.Jumping)//if the player is falling or jumping
            {
                position.Y += (int)gravity;//move the player according to the modifier
                position.Y -= (int)jump;
                // Gravity stops growing at 81, since it is checked before adding: 79.5 is below
                // 80, so one more 1.5 step is added.
                if (gravity < gravityLimit)//if the gravity is not at the limit
                    gravity += gravityModder;//acclerate the player towards the ground
            }
            // Stored for Land, which runs in the next frame's JumpHandle before FallHandle.
            vSpeed = gravity - jump;
        }
        /// <summary>
        /// Does nothing while isActive is false. Bounds and attack position are computed from
        /// position before this frame's jump, fall and stick movement, so a CheckCollision after
        /// Update sees last frame's geometry.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if(isActive)
            {
                #region Movement
                topLeft.X = (int)position.X - (spriteDimensions.X / 2);
                topLeft.Y = (int)position.Y - (spriteDimensions.Y / 2);

                // The smaller hitbox is used whenever jump is above zero, which covers the whole
                // airborne phase, the spawn jump included, until Land clears jump.
                if (jump > 0)
                    bounds = boundsJump;
                else
                    bounds = boundsStandard;
                bounds.X = (int)topLeft.X + boundsOffset.X;
                bounds.Y = (int)topLeft.Y + boundsOffset.Y;
                attackPosition.X = (int)position.X + attackOffset.X;
                attackPosition.Y = (int)position.Y + attackOffset.Y;

                // All four sprites are updated every frame, not just the current one.
                runSprite.Update(gameTime);
                jumpSprite.Update(gameTime);
                fallSprite.Update(gameTime);
                landSprite.Update(gameTime);

                JumpHandle();//run the jumping function
                FallHandle();//run the falling function

                // Color selection stays locked until the first landing after Spawn.
                if (!firstJump)
                    ColorChange(gameTime);
                #endregion
                #region Shooting

                FireUpdate(gameTime);

                #endregion

                // Horizontal stick control applies only when alive and past the spawn jump. During
                // the spawn jump the player drifts 10 pixels right per frame with no clamping.
                // When dead with lives at zero or above, the respawn timer runs.
                if (!initialJump && isAlive)
                {
                    if (position.X > 4000000) { position.X = 0; }
                    // Movement uses the left stick normally and the right stick in southpaw mode,
                    // the opposite stick from aiming, at 6 pixels per frame at full tilt.
                    if (!ToolSet.OPTION_SOUTHPAW)
                    {
                        if (ToolSet.gps.ThumbSticks.Left.X < 0 || ToolSet.gps.ThumbSticks.Left.X > 0)
                        {
                            moveSpeed = SPD * ToolSet.gps.ThumbSticks.Left.X;
                            position.X += moveSpeed;
                        }
                    }
                    else
                        if (ToolSet.gps.ThumbSticks.Right.X < 0 || ToolSet.gps.ThumbSticks.Right.X > 0)
                        {
                            moveSpeed = SPD * ToolSet.gps.ThumbSticks.Right.X;
                            position.X += moveSpeed;
                        }
                    // The clamp runs after movement, so X always ends inside screenBoundaries
                    // while alive; this also undoes the reset to 0 above when 0 lies outside those
                    // bounds.
                    if (position.X < ToolSet.screenBoundaries.Left) { position.X = ToolSet.screenBoundaries.Left; }
                    if (position.X > ToolSet.screenBoundaries.Right) { position.X = ToolSet.screenBoundaries.Right; }
                }
                else if (initialJump)
                    position.X += 10;
                else if (!isAlive && ToolSet.PARAM_LIVES >= 0)
                    RespawnTimer(gameTime);

                #region compose map and trail
                // Picks the pixel map that matches the current sprite so the trail follows the
                // shape of the frame being shown.
                if (sprite == runSprite)
                    currentMap = runMap;
                else if (sprite == jumpSprite)
                    currentMap = jumpMap;
                else if (sprite == fallSprite)
                    currentMap = fallMap;
                else if (sprite == landSprite)
                    currentMap = landMap;
                // Samples every 4th cell in each direction of the current frame's pixel map and
                // adds a trail particle at each filled cell; Die samples every 2nd cell for a
                // denser burst.
                if (currentMap != null)
                    for (int X = 0; X < currentMap.mapDimensions.X; X += 4)
                        for (int Y = 0; Y < currentMap.mapDimensions.Y; Y += 4)
                            if (currentMap.pixelArrayList[sprite.frameIndex, X, Y] != null)
                                particle_rainbowTrail.AddParticles(topLeft + currentMap.pixelArrayList[sprite.frameIndex, X, Y].position + halfPixel);
                #endregion
                // Flash pattern: after the decrement, counts divisible by 4 draw normally and the
                // rest draw white. For example 7, 6, 5 are white and 4 is normal, so three of
                // every four frames are white until the count reaches 0.
                if (invulnerabilityCount > 0)
                {
                    invulnerabilityCount--;
                    if (invulnerabilityCount % 4 == 0)
                        drawWhite = false;
                    else
                        drawWhite = true;
                }
                else
                    drawWhite = false;

                // Only ARCADE and ENDLESS convert experience to levels, one level per frame per
                // 1000 EXP, up to level 3. From level 3 on, EXP is held at 1000.
                if (ToolSet.GAMETYPE == ToolSet.GameType.ARCADE || ToolSet.GAMETYPE == ToolSet.GameType.ENDLESS)
                    if (ToolSet.PARAM_LEVEL < 3)
                    {
                        if (ToolSet.PARAM_EXP >= 1000)
                        {
                            ToolSet.PARAM_EXP -= 1000;
                            LevelUp();
                        }
                    }
                    else
                        ToolSet.PARAM_EXP = 1000;
            }
        }
        /// <summary>
        /// Draws nothing once the game is over or beaten, and offsets the sprite by the screen
        /// shake.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)//run the draw function for all other functions
        {
            if (!ToolSet.GAMEOVER && !ToolSet.GAMEBEATEN)
                sprite.Draw(topLeft + ToolSet.shakeVector, spriteBatch);
        }
        /// <summary>
        /// Draws only active bullets, so the pool's spent entries are not drawn.
        /// </summary>
        public void DrawWeapon(SpriteBatch spriteBatch)
        {
            foreach (Bullet bullet in bulletList)
                if (bullet.isActive)
                    bullet.Draw(spriteBatch);
        }
        /// <summary>
        /// Like Spawn but with invulnerability, and without rebinding buttons, touching firstJump
        /// or setting isActive. The player stays not alive until the spawn jump lands.
        /// </summary>
        public void Respawn()
        {
            initialJump = true;
            position = startPosition;
            gravity = 0;
            jump = 0;
            invulnerabilityCount = ToolSet.invulnerabilityTime;
            SoundManager.Play(6);
            actionIndex = ActionIndex.Jumping;//set the jumping state
            position.Y += jumpStrength / 2;//start the player in the air
            jump = jumpStrength;
            jumpSprite.stopPlaying();
            sprite = jumpSprite;
            jumpSprite.startPlaying();
            sprite.startPlaying();
        }
        /// <summary>
        /// Two paths. Die(false) is a normal death: it only acts while alive, bursts the sprite
        /// into particles, resets level or EXP outside BOSSRUSH and WALLRUN, and costs a life, or
        /// in BOSSRUSH adds 30 to PENALTY_DISPLAYER. Die(true) is a full reset that also
        /// deactivates the player so Update stops.
        /// </summary>
        public void Die(bool resetting)
        {
            if (!resetting)
            {
                if (isAlive)
                {
                    if (currentMap != null)
                    {
                        for (int X = 0; X < currentMap.mapDimensions.X; X += 2)
                            for (int Y = 0; Y < currentMap.mapDimensions.Y; Y += 2)
                                if (currentMap.pixelArrayList[sprite.frameIndex, X, Y] != null)
                                    particle_pixelDeath.AddParticles(topLeft + currentMap.pixelArrayList[sprite.frameIndex, X, Y].position + halfPixel);
                    }

                    ToolSet.ShakeScreen();
                    SoundManager.Play(3);
                    position = startPosition;
                    isAlive = false;
                    // A death at level above 0 drops straight to level 0 with EXP 0 and shows the
                    // level-down banner unless the life-up banner is up; at level 0 only EXP is
                    // cleared.
                    if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH && ToolSet.GAMETYPE != ToolSet.GameType.WALLRUN)
                    {
                        if (ToolSet.PARAM_LEVEL == 3) { ToolSet.PARAM_EXP = 0; }
                        if (ToolSet.PARAM_LEVEL > 0)
                        {
                            if (!ToolSet.ShowLifeUp)
                            {
                                ToolSet.ShowLevelUp = false; ToolSet.ShowLevelDown = true;
                                ToolSet.ShowLevelTimer = 128f;
                            }
                            ToolSet.PARAM_LEVEL = 0; ToolSet.PARAM_EXP = 0; SoundManager.Play(7);
                        }
                        else
                        {
                            ToolSet.PARAM_EXP = 0;
                        }
                    }
                    // Lives never go below 0 here; Update keeps the respawn timer running at 0
                    // lives because its check is PARAM_LIVES >= 0.
                    if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH)
                    {
                        if (ToolSet.PARAM_LIVES > 0)
                        {
                            ToolSet.PARAM_LIVES--;
                        }
                    }
                    else { ToolSet.PENALTY_DISPLAYER += 30; }
                }
            }
            else
            {
                // Reset path: clears all bullets, bursts the sprite, clears invulnerability and
                // color, and sets isActive false, so only Spawn brings the player back.
                foreach (Bullet bullet in bulletList)
                    bullet.isActive = false;
                {
                    {
                        if (currentMap != null)
                        {
                            for (int X = 0; X < currentMap.mapDimensions.X; X += 2)
                                for (int Y = 0; Y < currentMap.mapDimensions.Y; Y += 2)
                                    if (currentMap.pixelArrayList[sprite.frameIndex, X, Y] != null)
                                        particle_pixelDeath.AddParticles(topLeft + currentMap.pixelArrayList[sprite.frameIndex, X, Y].position + halfPixel);
                        }
                        invulnerabilityCount = 0;
                        colorIndex = 0; colorDisplay = Vector3.Zero; previousColor = Vector3.Zero; nextColor = Vector3.Zero;
                        isActive = false; isAlive = false; position = startPosition;
                    }
                }
                
            }
        }
        /// <summary>
        /// Adds frame milliseconds and respawns once the total passes respawnDelay, unless the game
        /// is over; the timer resets either way.
        /// </summary>
        public void RespawnTimer(GameTime gameTime)
        {
            respawnTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (respawnTimer > respawnDelay)
            {
                respawnTimer = 0;
                if(!ToolSet.GAMEOVER)
                Respawn();
            }
        }
        #region Collision
        /// <summary>
        /// Tests the player against enemies, boss attacks and boss bullets, and tests the player's
        /// bullets against enemies and the boss. Hits on the player need isAlive and no
        /// invulnerability; hits by the player's bullets do not.
        /// </summary>
        public void CheckCollision(Level level)
        {
            #region Enemy collision
            if (level.enemyList.Length > 0)
            {//check all enemies in the enemy list
                foreach (Enemy enemy in level.enemyList)
                {
                    // if the enemy is not hitting the player or the enemy is not active then don't run the crash code and other code.
                    if (enemy.isActive)
                    {
                        // Enemies with TypeIndex 5 never touch the player. The 100-pixel
                        // horizontal check is a cheap filter before the rectangle test.
                        if (enemy.TypeIndex != 5 && isAlive && invulnerabilityCount == 0 && Math.Abs(enemy.bounds.X - position.X) < 100 && bounds.Intersects(enemy.bounds))//normal enemy collision
                        {
                            // Touching an enemy of the same color, or a colorless enemy
                            // (colorIndex 0), destroys the enemy; any other color kills the
                            // player. After a death isAlive is false, so later enemies in the loop
                            // cannot hit again.
                            if (colorIndex == enemy.colorIndex || enemy.colorIndex == 0)
                                enemy.Destroy(false);
                            else
                                Die(false);
                        }
                        // Bullets hit any active non-hazard enemy, with a 12-pixel margin around
                        // the enemy bounds on every side.
                        foreach (Bullet bullet in bulletList)
                            if (bullet.isActive && !enemy.isHazard && bullet.position.X >= enemy.bounds.Left - 12 && bullet.position.X <= enemy.bounds.Right + 12 && bullet.position.Y >= enemy.bounds.Top - 12 && bullet.position.Y <= enemy.bounds.Bottom + 12)
                                bullet.HitEnemy(enemy);
                    }
                }
            }
            #endregion
            #region Boss collision
                // Boss checks run only in BOSSRUSH and ARCADE and only while the boss is active
                // and not dying.
                if (ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH || ToolSet.GAMETYPE == ToolSet.GameType.ARCADE)
                {
                    if (level.boss.isActive && !level.boss.isDying)
                    {
                        if (isAlive && invulnerabilityCount == 0)
                        {
                            #region Boss attack collision
                            if (level.boss.specialAttack != null && level.boss.specialAttack.isAttacking)
                            {
                                switch (level.boss.specialAttack.SpAttackType)
                                {
                                    case SpecialAttack.SPATTACKTYPE.BulletWave:
                                        // For a BulletWave, being outside the attack rectangle, or
                                        // exactly on its edge, kills the player, but only while
                                        // attackSwitch is set.
                                        if (bounds.Center.X <= level.boss.specialAttack.bounds.Left || bounds.Center.X >= level.boss.specialAttack.bounds.Right
                                            || bounds.Center.Y <= level.boss.specialAttack.bounds.Top || bounds.Center.Y >= level.boss.specialAttack.bounds.Bottom)
                                        {//if the player is outside the bounds of the attack
                                            if (level.boss.specialAttack.attackSwitch) { Die(false); }
                                        }
                                        break;
                                }
                            }
                            #endregion
                            // Body contact with the boss's collisionBounds always kills, whatever
                            // the color.
                            if (bounds.Intersects(level.boss.collisionBounds))
                                Die(false);
                            // Boss bullets count only if they are active. For bosses other than
                            // index 1 they must also have velocity.X at or below 0; the bullet
                            // must lie in a 200x200 box around position, then within 12 pixels of
                            // the player's bounds.
                            if (ToolSet.bossBulletArray != null)
                                for (int X = 0; X < ToolSet.bossBulletArray.Length; X++)
                                    if (ToolSet.bossBulletArray[X].isActive)
                                        if ((level.boss.bossIndex != 1 && ToolSet.bossBulletArray[X].velocity.X <= 0) || level.boss.bossIndex == 1)
                                            if (ToolSet.bossBulletArray[X].position.X < position.X + 100 && ToolSet.bossBulletArray[X].position.X > position.X - 100
                                                && ToolSet.bossBulletArray[X].position.Y > position.Y - 100 && ToolSet.bossBulletArray[X].position.Y < position.Y + 100)
                                if (ToolSet.bossBulletArray[X].position.X >= bounds.Left - 12 && ToolSet.bossBulletArray[X].position.X <= bounds.Right + 12 && ToolSet.bossBulletArray[X].position.Y >= bounds.Top - 12 && ToolSet.bossBulletArray[X].position.Y <= bounds.Bottom + 12)
                                    ToolSet.bossBulletArray[X].HitPlayer(this);
                            // Special bullets are only checked while the boss has a specialAttack,
                            // and only those with velocity.X at or below 0, with the same 12-pixel
                            // margin.
                            if (level.boss.specialAttack != null)
                            {
                                if (ToolSet.bossBulletSpecialArray != null)
                                {
                                    for (int X = 0; X < ToolSet.bossBulletSpecialArray.Length; X++)
                                    {
                                        if (ToolSet.bossBulletSpecialArray[X].isActive)
                                        {
                                            if (ToolSet.bossBulletSpecialArray[X].velocity.X <= 0)
                                            {
                                                if (ToolSet.bossBulletSpecialArray[X].position.X >= bounds.Left - 12 && ToolSet.bossBulletSpecialArray[X].position.X <= bounds.Right + 12 && ToolSet.bossBulletSpecialArray[X].position.Y >= bounds.Top - 12 && ToolSet.bossBulletSpecialArray[X].position.Y <= bounds.Bottom + 12)
                                                    ToolSet.bossBulletSpecialArray[X].HitPlayer(this);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                        // Player bullets are tested against the boss's damageBounds, not
                        // collisionBounds, and this runs even while the player is dead or
                        // invulnerable.
                        foreach (Bullet bullet in bulletList)
                            if (bullet.isActive && bullet.position.X >= level.boss.damageBounds.Left - 12 && bullet.position.X <= level.boss.damageBounds.Right + 12 && bullet.position.Y >= level.boss.damageBounds.Top - 12 && bullet.position.Y <= level.boss.damageBounds.Bottom + 12)
                                bullet.HitBoss(level.boss);
                    }
                }
            #endregion
        }
        #endregion
    }
}
