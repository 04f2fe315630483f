/*
 * Pooled enemy that is built once per kind, then repeatedly staged, launched, moved and retired
 * without being recreated. The constructor fixes the art, collision box and spawn point for the
 * kind. Set parks the enemy at its respawn point, rolls a lane and HP, and marks it queued.
 * Release starts it moving at a difficulty-based speed and claims a smoke emitter. Each Update
 * moves it, keeps bounds in step, bobs some kinds vertically, and retires it once it leaves the
 * view's left edge. Destroy bursts it into explosion particles, awards score in most game types,
 * and parks it. Emitter indexes, score, lives and difficulty all live in shared ToolSet state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    /// <summary>
    /// The kind is fixed at construction, so one instance always plays the same enemy and is reused
    /// by calling Set, Release and then Update or Draw again.
    /// </summary>
    class Enemy
    {
        /// <summary>
        /// Set gives the per-kind value. Parking resets it to 1. Update destroys the enemy once it
        /// reaches 0 or below, unless it is a hazard.
        /// </summary>
        public int HP;

        Vector2 position;
        /// <summary>
        /// Position truncated to whole pixels just before drawing.
        /// </summary>
        Vector2 drawPosition;
        /// <summary>
        /// X is 1280 for every listed kind. Y is fixed for UFO, Wall and Cart, and Set rerolls it
        /// for Cat, Bird and Rocket.
        /// </summary>
        Vector2 respawnPosition;
        /// <summary>
        /// Only X is ever assigned, in Release, so all vertical motion comes from gravity in
        /// Update.
        /// </summary>
        Vector2 velocity;

        public int colorIndex;
        /// <summary>
        /// Width and height are set per kind. X and Y are moved to 2000,2000 whenever the enemy is
        /// parked, and follow position plus boundOffset while it is active.
        /// </summary>
        public Rectangle bounds;
        public Vector2 boundOffset; //Determines how far bounds are offset from position
        public bool isActive;
        public Sprite sprite;
        public PixelSprite spriteMap;

        string type;
        int frames;
        /// <summary>
        /// Columns by rows of the sprite sheet. The product matches frames for every kind, e.g.
        /// Rocket is 4x2 = 8.
        /// </summary>
        Point sheetSize;

        //Enemy Management stuff.
        public int releaseTime;
        /// <summary>
        /// Makes Release act only once until Set clears it again.
        /// </summary>
        public bool beenReleased;

        //Pattern stuff
        ToolSet.EnemyType enemyType;
        /// <summary>
        /// Per-kind number: Wall 0, Cart 1, Cat 2, Bird 3, Rocket 4, UFO 5.
        /// </summary>
        public int TypeIndex;

        /// <summary>
        /// Hit sets this to 32, and Update subtracts elapsed milliseconds while it is above zero.
        /// </summary>
        int hitTimer;

        /// <summary>
        /// Only Wall sets this. It stops Update from destroying the enemy when HP runs out.
        /// </summary>
        public bool isHazard;

        /// <summary>
        /// False means gravity is growing and the enemy drifts down the screen (Y increases). True
        /// means gravity is shrinking and it drifts up.
        /// </summary>
        bool moveDirectionToggle;
        /// <summary>
        /// Centre line of the vertical bob. Release sets it for Cat, Bird and Rocket.
        /// </summary>
        Vector2 startPosition;
        float gravMod; //Modifies how much gravity impacts the movement of the enemy.
        float gravity; //Determines the repetitive Y force

        /// <summary>
        /// Slot in ToolSet.enemySmokeArray that Release claims for this enemy's trail.
        /// </summary>
        int smokeIndex;
        bool smokeEmits;
        /// <summary>
        /// Offset from position where smoke particles appear.
        /// </summary>
        Vector2 smokeEmitPoint;

        public bool inQueue;

        /// <summary>
        /// frames must equal the number of sheet cells, since both sprite objects are built from
        /// the kind name and that count.
        /// </summary>
        public Enemy(ToolSet.EnemyType enemyType)
        {

            this.enemyType = enemyType;
            switch(enemyType)
            {
                case ToolSet.EnemyType.Cat:
                    TypeIndex = 2;
                    type = "cat";
                    sheetSize = new Point(1, 1);
                    bounds = new Rectangle(0, 0, 110, 110);
                    boundOffset = Vector2.Zero;
                    respawnPosition = new Vector2(1280, 0);

                    // Only Cat, Bird and Rocket emit smoke. The other kinds leave smokeEmits
                    // false.
                    smokeEmitPoint = new Vector2(120, 60);
                    smokeEmits = true;

                    frames = 1;
                    break;
                case ToolSet.EnemyType.Bird:
                    TypeIndex = 3;
                    type = "bird";
                    sheetSize = new Point(4, 1);
                    bounds = new Rectangle(0, 0, 200, 30);
                    boundOffset = new Vector2(0, 40);
                    respawnPosition = new Vector2(1280, 0);

                    smokeEmitPoint = new Vector2(210, 55);
                    smokeEmits = true;

                    frames = 4;
                    break;
                case ToolSet.EnemyType.Rocket:
                    TypeIndex = 4;
                    type = "rocket";
                    sheetSize = new Point(4, 2);
                    bounds = new Rectangle(0, 0, 85, 110);
                    boundOffset = Vector2.Zero;
                    respawnPosition = new Vector2(1280, 0);

                    smokeEmitPoint = new Vector2(80, 15);
                    smokeEmits = true;

                    frames = 8;
                    break;
                case ToolSet.EnemyType.UFO:
                    TypeIndex = 5;
                    type = "ufo";
                    sheetSize = new Point(4, 1);
                    boundOffset = Vector2.Zero;
                    bounds = new Rectangle(0, 0, 200, 70);
                    respawnPosition = new Vector2(1280, 70);

                    frames = 4;
                    break;
                case ToolSet.EnemyType.Wall:
                    TypeIndex = 0;
                    type = "wall";
                    sheetSize = new Point(4, 1);
                    boundOffset = new Vector2(5, 0);
                    bounds = new Rectangle(0, 0, 60, 500);
                    // Walls cannot be killed by losing HP.
                    isHazard = true;
                    respawnPosition = new Vector2(1280, 89);

                    frames = 4;
                    break;
                case ToolSet.EnemyType.Cart:
                    TypeIndex = 1;
                    type = "cart";
                    sheetSize = new Point(4, 1);
                    bounds = new Rectangle(0, 0, 220, 120);
                    boundOffset = new Vector2(15, 30);
                    respawnPosition = new Vector2(1280, 420);

                    frames = 4;
                    break;
                default:
                    break;
            }

            // Sprite names are built from the kind, e.g. "cat_main". The PixelSprite map is what
            // Destroy samples to scatter explosion particles.
            sprite = new Sprite(type + "_main", frames, sheetSize, true);
            spriteMap = new PixelSprite(frames, type, "main");

            // Starts parked. Bounds are moved far off so a fresh enemy has no live collision box.
            position = ToolSet.holdPosition;
            bounds.X = 2000;
            bounds.Y = 2000;

            //Default, will change in Set.
            HP = 1;
        }

        /// <summary>
        /// Stages the enemy for a later Release. Gravity and direction are reset here so each run's
        /// bob starts from rest.
        /// </summary>
        public void Set(int releaseTime, int colorIndex)
        {
            beenReleased = false;
            isActive = false;
            position = ToolSet.holdPosition;
            gravity = 0;
            moveDirectionToggle = false;

            switch (enemyType)
            {
                case ToolSet.EnemyType.Cat:
                    HP = 200;
                    // Next(0, 4) yields 0 to 3, so Cat picks one of four lanes: Y 90, 190, 290 or
                    // 390. Bird gives 100, 195, 290 or 385. Rocket gives 120, 220, 320 or 420.
                    respawnPosition.Y = 90 + (ToolSet.rnd.Next(0, 4) * 100);
                    break;
                case ToolSet.EnemyType.Bird:
                    HP = 100;
                    respawnPosition.Y = 100 + (ToolSet.rnd.Next(0, 4) * 95);
                    break;
                case ToolSet.EnemyType.Rocket:
                    HP = 100;
                    respawnPosition.Y = 120 + (ToolSet.rnd.Next(0, 4) * 100);
                    break;
                case ToolSet.EnemyType.UFO:
                    HP = 500;
                    break;
                case ToolSet.EnemyType.Cart:
                    HP = 300;
                    break;
                default:
                    break;
            }

            // This overrides the parked position set above. Bounds stay at 2000,2000 until the
            // first active Update.
            position = respawnPosition;
            inQueue = true;
            this.releaseTime = releaseTime;
            this.colorIndex = colorIndex;
        }

        /// <summary>
        /// Does nothing if already released since the last Set.
        /// </summary>
        public void Release()
        {
            if (!beenReleased)
            {
                if (smokeEmits)
                {
                    // Round-robin claim: with an array of 4 and a shared index of 3, this enemy
                    // takes slot 3 and the shared index wraps to 0 for the next smoker.
                    smokeIndex = ToolSet.enemySmokeIndex;
                    
                    if (ToolSet.enemySmokeIndex < ToolSet.enemySmokeArray.Length - 1)
                    {
                        ToolSet.enemySmokeIndex++;
                    }
                    else
                    {
                        ToolSet.enemySmokeIndex = 0;
                    }
                }

                isActive = true;
                beenReleased = true;
                switch (enemyType)
                {
                    case ToolSet.EnemyType.Cat:
                        // The lane chosen in Set becomes the bob's centre line.
                        startPosition = position;
                        // Update adds velocity once per call with no time scaling, so these speeds
                        // are pixels per update. Higher difficulty means faster leftward movement.
                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.BEGINNER:
                                velocity.X = -6;
                                break;
                            case ToolSet.Difficulty.EASY:
                                velocity.X = -9;
                                break;
                            case ToolSet.Difficulty.NORMAL:
                                velocity.X = -10;
                                break;
                            case ToolSet.Difficulty.RIDICULOUS:
                                velocity.X = -13;
                                break;
                            case ToolSet.Difficulty.MASOCHISTIC:
                                velocity.X = -16;
                                break;
                        }
                        break;
                    case ToolSet.EnemyType.Bird:
                        startPosition = position;
                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.BEGINNER:
                                velocity.X = -10;
                                break;
                            case ToolSet.Difficulty.EASY:
                                velocity.X = -12;
                                break;
                            case ToolSet.Difficulty.NORMAL:
                                velocity.X = -12;
                                break;
                            case ToolSet.Difficulty.RIDICULOUS:
                                velocity.X = -19;
                                break;
                            case ToolSet.Difficulty.MASOCHISTIC:
                                velocity.X = -22;
                                break;
                        }
                        break;
                    case ToolSet.EnemyType.Rocket:
                        gravMod = 0.5f;
                        startPosition = position;
                        // A start Y above -90 begins the rocket in the upward phase, where gravity
                        // shrinks.
                        if (position.Y > -90)
                        {
                            moveDirectionToggle = true;
                        }
                        else { moveDirectionToggle = false; }

                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.BEGINNER:
                                velocity.X = -6;
                                break;
                            case ToolSet.Difficulty.EASY:
                                velocity.X = -10;
                                break;
                            case ToolSet.Difficulty.NORMAL:
                                velocity.X = -12;
                                break;
                            case ToolSet.Difficulty.RIDICULOUS:
                                velocity.X = -14;
                                break;
                            case ToolSet.Difficulty.MASOCHISTIC:
                                velocity.X = -16;
                                break;
                        }
                        break;
                    case ToolSet.EnemyType.UFO:
                        // Next(1, 4) gives 100, 200 or 300.
                        startPosition.X = ToolSet.rnd.Next(1, 4) * 100;
                        startPosition.Y = position.Y;
                        moveDirectionToggle = false;
                        // The UFO's speed does not depend on difficulty.
                        velocity.X = -8;
                        break;
                    case ToolSet.EnemyType.Wall:
                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.BEGINNER:
                                velocity.X = -8;
                                break;
                            case ToolSet.Difficulty.EASY:
                                velocity.X = -12;
                                break;
                            case ToolSet.Difficulty.NORMAL:
                                velocity.X = -14;
                                break;
                            case ToolSet.Difficulty.RIDICULOUS:
                                velocity.X = -16;
                                break;
                            case ToolSet.Difficulty.MASOCHISTIC:
                                velocity.X = -20;
                                break;
                        }
                        break;
                    case ToolSet.EnemyType.Cart:
                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.BEGINNER:
                                velocity.X = -8;
                                break;
                            case ToolSet.Difficulty.EASY:
                                velocity.X = -12;
                                break;
                            case ToolSet.Difficulty.NORMAL:
                                velocity.X = -14;
                                break;
                            case ToolSet.Difficulty.RIDICULOUS:
                                velocity.X = -16;
                                break;
                            case ToolSet.Difficulty.MASOCHISTIC:
                                velocity.X = -20;
                                break;
                        }
                        break;

                }
            }
        }

        /// <summary>
        /// Starts a 32 ms timer that Update counts down.
        /// </summary>
        public void Hit()
        {
            hitTimer = 32;
        }

        /// <summary>
        /// Loads both the animated sprite and its pixel map through the shared draw manager.
        /// </summary>
        public void Load(DrawManager drawManager)
        {
            sprite.Load(drawManager);
            spriteMap.Load(drawManager);
        }

        /// <summary>
        /// All per-update work runs only while the enemy is active.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (isActive)
            {
                sprite.Update(gameTime);

                // Horizontal move comes first. The bob further down adds its vertical step
                // afterwards.
                position += velocity;

                // E.g. a Cart at 1280,420 with offset 15,30 gets its box at 1295,450.
                bounds.X = (int)(position.X + boundOffset.X);
                bounds.Y = (int)(position.Y + boundOffset.Y);

                // Destroy(false) parks the enemy and awards score. The remaining steps of this
                // Update still run once on the parked position.
                if (HP <= 0 && !isHazard) { Destroy(false); }

                if (hitTimer > 0)
                {
                    // At about 16 ms per update, 32 lasts roughly two updates.
                    hitTimer -= gameTime.ElapsedGameTime.Milliseconds;
                }

                // Leaving the screen retires the enemy quietly: no score, no explosion, and
                // releaseTime is left unchanged.
                if (bounds.Right < ToolSet.viewBounds.Left)
                {
                    inQueue = false;
                    isActive = false;
                    position = ToolSet.holdPosition;
                    bounds.X = 2000;
                    bounds.Y = 2000;
                    HP = 1;
                }

                if (smokeEmits == true)
                {
                    // Smoke is emitted every update at the current position plus the per-kind
                    // offset, using the emitter claimed at Release.
                    ToolSet.enemySmokeArray[smokeIndex].AddParticles(position + smokeEmitPoint);
                }

                //Pattern Nonsense
                int gravBoundUp = 0;
                // gravBoundUp caps the size of gravity. gravBoundDown is how far from
                // startPosition the direction flips.
                int gravBoundDown = 0;
                switch (enemyType)
                {
                    // Trace: gravity grows by 0.25 up to 1 until Y reaches start+5, then the
                    // toggle flips and gravity falls to -1 until Y is below start-5, giving a
                    // gentle wave.
                    case ToolSet.EnemyType.Cat:
                        gravBoundUp = 1;
                        gravBoundDown = 5;

                        if (!moveDirectionToggle)
                        {
                            if (position.Y < startPosition.Y + gravBoundDown)
                            {
                                if (gravity < gravBoundUp)
                                {
                                    gravity += 0.25f;
                                }
                            }
                            else { moveDirectionToggle = true; }

                        }
                        else if (position.Y > startPosition.Y - gravBoundDown)
                        {
                            if (gravity > -gravBoundUp)
                            {
                                gravity -= 0.25f;
                            }
                        }
                        else { moveDirectionToggle = false; }
                        // Gravity acts as a vertical speed, added straight to Y each update.
                        position.Y += gravity;
                        break;

                    case ToolSet.EnemyType.Bird:
                        gravBoundUp = 1;
                        gravBoundDown = 5;

                        if (!moveDirectionToggle)
                        {
                            if (position.Y < startPosition.Y + gravBoundDown)
                            {
                                if (gravity < gravBoundUp)
                                {
                                    gravity += 0.25f;
                                }
                            }
                            else { moveDirectionToggle = true; }

                        }
                        else if (position.Y > startPosition.Y - gravBoundDown)
                        {
                            if (gravity > -gravBoundUp)
                            {
                                gravity -= 0.25f;
                            }
                        }
                        else { moveDirectionToggle = false; }
                        position.Y += gravity;
                        break;

                    case ToolSet.EnemyType.Rocket:
                        // BEGINNER and EASY leave both bounds at 0. The toggle then flips every
                        // update while gravity stays 0, so the rocket flies level. NORMAL swings
                        // gravity by 0.5 per update up to ±8, turning 80 pixels from start.
                        switch (ToolSet.DIFFICULTY)
                        {
                            case ToolSet.Difficulty.NORMAL:
                                gravBoundUp = 8;
                                gravBoundDown = 80;
                                break;
                            case ToolSet.Difficulty.RIDICULOUS:
                                gravBoundUp = 10;
                                gravBoundDown = 100;
                                break;
                            case ToolSet.Difficulty.MASOCHISTIC:
                                gravBoundUp = 12;
                                gravBoundDown = 120;
                                break;
                        }

                        if (!moveDirectionToggle)
                        {
                            if (position.Y < startPosition.Y + gravBoundDown)
                            {
                                if (gravity < gravBoundUp)
                                {
                                    gravity += gravMod;
                                }
                            }
                            else { moveDirectionToggle = true; }

                        }
                        else if (position.Y > startPosition.Y - gravBoundDown)
                        {
                            if (gravity > -gravBoundUp)
                            {
                                gravity -= gravMod;
                            }
                        }
                        else { moveDirectionToggle = false; }
                        position.Y += gravity;
                        break;

                    // The UFO gets no vertical motion here.
                    case ToolSet.EnemyType.UFO:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// resetting true still explodes and parks the enemy but skips screen shake, sound, score
        /// and experience.
        /// </summary>
        public void Destroy(bool resetting)
        {
            if (spriteMap != null)
            {
                // Samples every second pixel in both directions of the current animation frame,
                // which keeps the particle count down.
                for (int j = 0; j < spriteMap.mapDimensions.X; j += 2)
                {
                    for (int i = 0; i < spriteMap.mapDimensions.Y; i += 2)
                    {
                        if (spriteMap.pixelArrayList[sprite.frameIndex, j, i] != null)
                        {
                            // Each sampled pixel that exists spawns particles at its offset from
                            // the enemy's position, so the burst takes the frame's shape.
                            ToolSet.enemyExplosionArray[ToolSet.enemyExplosionIndex].AddParticles(position + spriteMap.pixelArrayList[sprite.frameIndex, j, i].position);
                        }
                    }
                }

                // The explosion emitter advances once per destroyed enemy and wraps to 0 like the
                // smoke index.
                if (ToolSet.enemyExplosionIndex < ToolSet.enemyExplosionArray.Length - 1)
                {
                    ToolSet.enemyExplosionIndex++;
                }
                else
                {
                    ToolSet.enemyExplosionIndex = 0;
                }
            }

            if (!resetting)
            {
                ToolSet.ShakeScreen();
                // BOSSRUSH awards nothing. ARCADE and ENDLESS share the level-scaled rewards.
                // WALLRUN gives a flat amount.
                switch (ToolSet.GAMETYPE)
                {
                    case ToolSet.GameType.BOSSRUSH:
                        break;
                    case ToolSet.GameType.ARCADE:
                    case ToolSet.GameType.ENDLESS:
                        switch (enemyType)
                        {
                            case ToolSet.EnemyType.UFO:
                                SoundManager.Play(3);
                                // Scaled by level + 1: at PARAM_LEVEL 2 this adds 31741 × 3 =
                                // 95223.
                                ToolSet.SCORE_ACTUAL += (ulong)(31741 * (ToolSet.PARAM_LEVEL + 1));
                                // Grants an extra life only below the cap, and shows the life-up
                                // banner for 128 ticks of ShowLevelTimer.
                                if (ToolSet.PARAM_LIVES < ToolSet.PARAM_MAXLIVES) 
                                {
                                    ToolSet.PARAM_LIVES += 1;
                                    SoundManager.Play(8);
                                    ToolSet.ShowLevelUp = false;
                                    ToolSet.ShowLifeUp = true;
                                    ToolSet.ShowLevelDown = false;

                                    ToolSet.ShowLevelTimer = 128;
                                }
                                break;
                            default:
                                SoundManager.Play(3);
                                // E.g. at PARAM_LEVEL 2 this adds 16257 × 3 = 48771.
                                ToolSet.SCORE_ACTUAL += (ulong)(16257 * (ToolSet.PARAM_LEVEL + 1));
                                break;
                        }

                        // Trace on EASY: 850 goes to 950 (+100). At 950 this check fails and the
                        // else branch sets it to 1000. On NORMAL, 960 is set to 1000.
                        if ((ToolSet.DIFFICULTY == ToolSet.Difficulty.BEGINNER || ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY) && ToolSet.PARAM_EXP < 900)
                        {
                            ToolSet.PARAM_EXP += 100;
                        }
                        else
                        {
                            if (ToolSet.PARAM_EXP < 950) { ToolSet.PARAM_EXP += 50; }
                            else { ToolSet.PARAM_EXP = 1000; }
                        }
                        break;
                    case ToolSet.GameType.WALLRUN:
                        SoundManager.Play(3);
                        // WALLRUN score does not scale with level.
                        ToolSet.SCORE_ACTUAL += 100;
                        break;
                    default:
                        break;
                }
            }

            position = ToolSet.holdPosition;
            HP = 1;
            bounds.X = 2000;
            bounds.Y = 2000;

            // Unlike retiring off-screen in Update, destruction also pushes releaseTime to
            // 9999999.
            releaseTime = 9999999;
            isActive = false;
            inQueue = false;
        }

        /// <summary>
        /// Inactive enemies are not drawn. Truncating to whole pixels keeps sprites on pixel
        /// boundaries.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (isActive)
            {
                drawPosition.X = (int)position.X;
                drawPosition.Y = (int)position.Y;

                sprite.Draw(drawPosition, spriteBatch);
            }
        }
    }
}
