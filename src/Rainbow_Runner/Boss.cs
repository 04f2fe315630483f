/*
 * Runs one boss fight for any of four boss kinds. The constructor and Load prepare sprites for
 * every kind; Initialize picks the kind and its layout, Set moves the boss to its spawn point,
 * Release applies the per-difficulty tuning, and Begin lets it attack. Each Update slides the boss
 * to a resting spot, advances bullets in the shared ToolSet.bossBulletArray, and runs two
 * millisecond timers that alternate bullet volleys with special attacks. At zero HP it shakes and
 * explodes, and Destroy then ends the fight or, when resetting, clears it for a new run. Draw runs
 * before four per-color passes.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Rainbow_Runner
{
    /// <summary>
    /// A boss enemy that enters the screen, fires colored bullet patterns and
    /// special attacks depending on the difficulty, and explodes when its health runs out.
    /// </summary>
    class Boss
    {
        //Health:
            public float HP;
            /// <summary>
            /// Release overwrites MAXHP with the per-difficulty value and copies it into HP, so the
            /// 1 that Initialize sets only lasts until the boss is released. Once HP is at or below
            /// zero while the boss is active, Update calls Dying on every frame.
            /// </summary>
            public float MAXHP;

        //State-states:
            public bool beenIntroduced;
            /// <summary>
            /// Set once by CheckHealthBarSet when the boss is first clamped at its resting X, so
            /// the arrival sound plays a single time per fight. Initialize and Destroy(true) clear
            /// it again.
            /// </summary>
            public bool beenHealthBar;
            /// <summary>
            /// Becomes true on the first Dying call and stays true until Initialize runs again.
            /// While it is set, Update skips movement and both attack timers, and FireUpdate stops
            /// firing new shots, although bullets already in flight keep updating.
            /// </summary>
            public bool isDying;
            
        //Position etc.:
            Vector2 position; //enemy "top" position
            /// <summary>
            /// Added to position once per Update. The entry code only ever sets X to -3 or 0, while
            /// Y is eased up and down by the Cardinus and Wizardus bobbing code; Release zeroes
            /// both parts.
            /// </summary>
            Vector2 velocity;
            /// <summary>
            /// Both explosion points are redrawn at random inside collisionBounds before each
            /// particle burst in Dying and Destroy. The smoke burst uses the first point and the
            /// pixel burst uses the second, so the two effects do not stack on the same spot.
            /// </summary>
            Vector2 exPosition1; //explosion position
            Vector2 exPosition2; //explosion position
            /// <summary>
            /// Only Draw assigns drawPosition, from position truncated to whole pixels plus the
            /// screen-shake offset. The four color passes reuse it without recomputing it, so Draw
            /// has to run before them in a frame or they place parts at the previous frame's spot.
            /// </summary>
            Vector2 drawPosition; //offsetted position
            /// <summary>
            /// Current body color. The color draw passes compare it against ToolSet.Color values,
            /// and most non-rainbow bullets and special attacks are fired with it. ChangeColor
            /// replaces it with a different value each time it runs.
            /// </summary>
            public int colorIndex;

            /// <summary>
            /// Both rectangles start at (-2000, -2000) from Initialize, so nothing overlaps them
            /// before the first positioning. Update then moves them to position plus their offset
            /// on every frame, except for Monarchus, which is placed only on the frame it is
            /// clamped at its resting X.
            /// </summary>
            public Rectangle damageBounds;  // source for damage collision
            public Rectangle collisionBounds; //bounding box hitbox
            /// <summary>
            /// Offsets are measured from position, like headOffset, extraOffset and shotOffset, so
            /// moving a boss's sprite layout in Initialize means changing all of these together or
            /// the hitboxes drift off the art.
            /// </summary>
            Vector2 damageBoundsOffset;
            Vector2 collisionBoundsOffset;

        //Movement and behaviours:
            public Boolean isActive = false; // false = don't draw
            /// <summary>
            /// Only Destroy(false) sets this, after the death sequence has run its course.
            /// Destroy(true) and Initialize set it back to false for the next run.
            /// </summary>
            public Boolean hasDied = false; // has finally crapped its pants...
            /// <summary>
            /// Sized to bulletCount by SetBullets. Each FireUpdate refills it from the front with
            /// indexes of idle bullets in ToolSet.bossBulletArray, so a pattern reads entries 0, 1,
            /// 2 and so on as free slots to fire.
            /// </summary>
            int[] bulletsToShoot; //array for bullets "reaching the other side"
            int bulletShootIndex; //index for bullets so that it doesn't go beyond the array
            /// <summary>
            /// Raised by ShootTimer once per volley step and cleared after FireUpdate fires, so
            /// each step emits one pattern. Because Update calls FireUpdate before ShootTimer, a
            /// step raised in one frame is fired on the following frame.
            /// </summary>
            bool canFire = false; //don't allow it to shoot unnecessarily, right?
            /// <summary>
            /// FireUpdate fires only when at least this many idle slots were found this frame, so
            /// it has to be at least one more than the highest bulletsToShoot entry a pattern
            /// reads. Wizardus, for instance, uses 6 for its six-bullet curtain, reading entries 0
            /// to 5.
            /// </summary>
            int shotCount; //number of bullets to release at a time
            /// <summary>
            /// An integer, so the bulletSpeed / 2 used by the Wizardus curtain and window patterns
            /// rounds down; Wizardus always has 10 here, which gives 5.
            /// </summary>
            int bulletSpeed; //speed of shot
            /// <summary>
            /// SetBullets starts it at (1, 0) or (-1, 0). The rotating patterns overwrite it on
            /// each shot, while the Tankus patterns and the Cardinus Beginner and Easy volleys
            /// never change it and so always fire straight along X.
            /// </summary>
            Vector2 shotDirection; //last direction of firing
            /// <summary>
            /// Bullets usually spawn at position + shotOffset, so they follow the boss while it
            /// bobs. The Wizardus curtain and window patterns are the exception and spawn from
            /// fixed screen coordinates instead.
            /// </summary>
            Vector2 shotOffset; //offset where the bullet is actually firing
            /// <summary>
            /// Created in Initialize with a type per boss and set to null by Destroy. Release calls
            /// specialAttack.Reset without a null check, so after a Destroy, Initialize must run
            /// again before the next Release.
            /// </summary>
            public SpecialAttack specialAttack;


        //Sprite and animation handling:
            public Sprite[] bodySprite;
            public Sprite[] headSprite;
            public Sprite[] extraSprite;
            /// <summary>
            /// False only for Cardinus, and checked before most extraSprite[bossIndex - 1] accesses
            /// so that the Cardinus index 0 never becomes slot -1.
            /// </summary>
            private bool hasExtraSprite;
            private Vector2 headOffset;
            private Vector2 extraOffset;
            public int releaseTime;
            public bool beenReleased;

            /// <summary>
            /// Set from bossIndex in Initialize and read by every per-boss switch. Sprites are
            /// looked up by bossIndex but behaviour by bossType, so the two must describe the same
            /// boss or the art and the attacks will not match.
            /// </summary>
            private ToolSet.BossType bossType;
            private int hitTimer;
            /// <summary>
            /// Milliseconds since the death sequence began. Release zeroes it, Dying adds elapsed
            /// time and uses it for the shake rhythm and burst timing, and compares it with
            /// ToolSet.deathDelay to decide when to call Destroy(false).
            /// </summary>
            private int deathTimer;
            /// <summary>
            /// Position saved when dying starts. Dying snaps back to it in alternate 16 ms windows,
            /// so the random jitter between windows never drifts the boss away from where it died.
            /// </summary>
            Vector2 returnPosition;

        #region Pattern and action state
            /// <summary>
            /// Chosen at random by ShootTimer when a volley starts and read by FireUpdate to pick
            /// the bullet pattern. The range depends on boss and difficulty, from a fixed 0 for
            /// early Tankus up to rnd.Next(4) for late Tankus.
            /// </summary>
            int patternIndex;
            /// <summary>
            /// Volley state: shootTimer collects milliseconds, the volley starts once it passes
            /// shootDelay, and step n is raised once it passes shootDelay + n * shootFrequency,
            /// until shootIndex reaches shootCount and all of these reset.
            /// </summary>
            bool isShooting;
            int shootTimer;
            int shootFrequency;
            int shootDelay;
            int shootCount;
            int shootIndex;
            /// <summary>
            /// The action fields mirror the shooting ones for special attacks: after actionDelay,
            /// actionIndex steps every actionFrequency milliseconds, up to actionCount activations,
            /// and then the cycle resets.
            /// </summary>
            bool isActing;
            int actionTimer;
            int actionFrequency;
            int actionDelay;
            int actionCount;
            int actionIndex;
            /// <summary>
            /// Selects which timer runs: 0 advances only shootTimer, 1 only actionTimer, and 666
            /// both at once. Release sets the starting value, and in Normal and some harder
            /// settings the timers flip it between 0 and 1 at the end of each cycle, so volleys and
            /// special attacks alternate.
            /// </summary>
            int behaviourIndex;
            /// <summary>
            /// Number of leading ToolSet.bossBulletArray slots this boss uses, 35 or 50. It bounds
            /// the scan in FireUpdate and the loops in the draw passes, so the shared array must
            /// hold at least this many non-null bullets.
            /// </summary>
            int bulletCount;

            /// <summary>
            /// Shared flag: Cardinus and Wizardus use it as the up or down direction of their
            /// bobbing, and Monarchus uses it as the spin direction of its spiral and pinwheel
            /// patterns. Release clears it.
            /// </summary>
            bool moveDirectionToggle;

            /// <summary>
            /// Pixels of rightward push still owed to Cardinus. ShootTimer adds 28 per volley step,
            /// and the Cardinus movement code pays it off 14 pixels per frame.
            /// </summary>
            int blastBackTarget;
        #endregion

            /// <summary>
            /// Public copy of the index passed to Initialize. The sprite arrays are indexed with
            /// it, so it must be 0 to 3.
            /// </summary>
            public int bossIndex;
            /// <summary>
            /// Builds sprites for all four bosses up front, so one Boss object can be reused for
            /// any of them by calling Initialize with a different index; Load has to run after this
            /// and before the first draw.
            /// </summary>
            public Boss()
            {
                bodySprite = new Sprite[4];
                headSprite = new Sprite[4];
                extraSprite = new Sprite[3];

                // Each body and head slot 0 to 3 and each extra slot 0 to 2 is filled exactly once
                // below, so Load can loop over every slot without null checks.
                headSprite[0] = new Sprite("boss_cardinus_head", 5, new Point(3, 2), false);
                bodySprite[0] = new Sprite("boss_cardinus_body", 11, new Point(4, 3), true);

                headSprite[2] = new Sprite("boss_tankus_head", 4, new Point(4, 1), true);
                bodySprite[2] = new Sprite("boss_tankus_body", 4, new Point(4, 1), true);
                extraSprite[1] = new Sprite("boss_tankus_extra", 1, new Point(1, 1), true);

                headSprite[1] = new Sprite("boss_wizardus_head", 4, new Point(4, 1), true);
                bodySprite[1] = new Sprite("boss_wizardus_body", 5, new Point(3, 2), true);
                extraSprite[0] = new Sprite("boss_wizardus_extra", 4, new Point(4, 1), true);

                headSprite[3] = new Sprite("boss_monarchus_head", 1, new Point(1, 1), true);
                bodySprite[3] = new Sprite("boss_monarchus_body", 8, new Point(4, 2), true);
                extraSprite[2] = new Sprite("boss_monarchus_extra", 4, new Point(4, 1), true);
            }
            /// <summary>
            /// Resets the lifecycle flags and configures the layout for the boss chosen by
            /// bossIndex. It also recreates specialAttack, which Destroy sets to null, so it has to
            /// run before Release whenever a fight follows a Destroy.
            /// </summary>
            public void Initialize(int bossIndex)
            {
                //Reset states:
                    hasDied = false;
                    isDying = false;
                    beenReleased = false;
                    beenIntroduced = false;
                    beenHealthBar = false;

                    this.bossIndex = bossIndex;

                //set boss type:
                    switch (bossIndex)
                    {
                        case 0: bossType = ToolSet.BossType.Cardinus; break;
                        case 1: bossType = ToolSet.BossType.Wizardus; break;
                        case 2: bossType = ToolSet.BossType.Tankus; break;
                        case 3: bossType = ToolSet.BossType.Monarchus; break;
                    }

                //Set the base health setting (not correct):
                    MAXHP = 1;

                //Set position (not correct):
                    switch (bossType)
                    {
                        case ToolSet.BossType.Cardinus:
                            specialAttack = new SpecialAttack(SpecialAttack.SPATTACKTYPE.BulletSpiral);
                            position = new Vector2(1440, 60);
                            headOffset = new Vector2(0, 195);
                            shotOffset = new Vector2(30, 240);
                            hasExtraSprite = false;
                            collisionBounds = new Rectangle(-2000, -2000, 450, 80);
                            collisionBoundsOffset = new Vector2(0, 190);
                            damageBounds = new Rectangle(-2000, -2000, 170, 120);
                            damageBoundsOffset = new Vector2(30, 165);
                            break;
                        case ToolSet.BossType.Monarchus:
                            // Position is assigned twice in this case; Initialize leaves Monarchus
                            // at (800, -125), and Set later moves it to (1440, 260) like the first
                            // assignment.
                            specialAttack = new SpecialAttack(SpecialAttack.SPATTACKTYPE.BulletSpiral);
                            position = new Vector2(1440, 260);
                            headOffset = new Vector2(55, -95);
                            extraOffset = new Vector2(10, 205);
                            shotOffset = new Vector2(60, 93);
                            
                            position = new Vector2(800, -125);
                            specialAttack.emitPosition = new Vector2(1000, 353);
                            hasExtraSprite = true;
                            collisionBounds = new Rectangle(-2000, -2000, 180, 450);
                            collisionBoundsOffset = new Vector2(60, -100);
                            damageBounds = new Rectangle(-2000, -2000, 140, 140);
                            damageBoundsOffset = new Vector2(60, -95);
                            break;
                        case ToolSet.BossType.Tankus:
                            specialAttack = new SpecialAttack(SpecialAttack.SPATTACKTYPE.BulletRain);
                            specialAttack.emitPosition = new Vector2(1170, 390);
                            position = new Vector2(1440, 195);
                            headOffset = new Vector2(-50, 275);
                            extraOffset = new Vector2(70, 125);
                            shotOffset = new Vector2(-20, 320);
                            hasExtraSprite = true;
                            collisionBounds = new Rectangle(-2000, -2000, 200, 410);
                            collisionBoundsOffset = new Vector2(20, 0);
                            damageBounds = new Rectangle(-2000, -2000, 110, 110);
                            damageBoundsOffset = new Vector2(70, 125);
                            break;
                        case ToolSet.BossType.Wizardus:
                            specialAttack = new SpecialAttack(SpecialAttack.SPATTACKTYPE.BulletWave);
                            specialAttack.emitPosition = new Vector2(925, 480);
                            position = new Vector2(1440, 235);
                            headOffset = new Vector2(-175, -80);
                            extraOffset = new Vector2(-85, -85);
                            shotOffset = new Vector2(-55, -55);
                            hasExtraSprite = true;
                            collisionBounds = new Rectangle(-2000, -2000, 400, 150);
                            collisionBoundsOffset = new Vector2(-165, 115);
                            damageBounds = new Rectangle(-2000, -2000, 80, 145);
                            damageBoundsOffset = new Vector2(-20, -15);
                            break;
                    }

                //setting base HP (it gets recalculated during release):
                    HP = MAXHP;

                //Setting the body color of the boss:
                    colorIndex = ToolSet.rnd.Next(1, 4);
            }

            /// <summary>
            /// Loads every sprite of every boss rather than only the current one, so a single call
            /// covers any later Initialize index. The loop bounds 4 and 3 match the array sizes
            /// made in the constructor.
            /// </summary>
            public void Load(DrawManager drawManager)
            {
                for (int i = 0; i < 4; i++)
                {
                    bodySprite[i].Load(drawManager);
                    headSprite[i].Load(drawManager);
                }
                for (int i = 0; i < 3; i++)
                {
                    extraSprite[i].Load(drawManager);
                }
            }

            /// <summary>
            /// Moves the boss back to its spawn point at X 1440, past the right edge, and clears
            /// beenReleased so the next Release call runs its setup again. The Y values match the
            /// first position each boss gets in Initialize.
            /// </summary>
            public void Set(int releaseTime)
            {
                switch (bossType)
                {
                    case ToolSet.BossType.Cardinus:
                        position = new Vector2(1440, 60); break;
                    case ToolSet.BossType.Monarchus:
                        position = new Vector2(1440, 260); break;
                    case ToolSet.BossType.Tankus:
                        position = new Vector2(1440, 195); break;
                    case ToolSet.BossType.Wizardus:
                        position = new Vector2(1440, 235); break;
                }

                beenReleased = false;
                this.releaseTime = releaseTime;
                
            }

            /// <summary>
            /// Runs once per Set: the beenReleased guard turns repeat calls into no-ops. It clears
            /// movement, timers and volley state, starts the current boss's animations, loads the
            /// tuning table for the current boss and ToolSet.DIFFICULTY, fills HP and sizes the
            /// list of free bullet slots.
            /// </summary>
            public void Release()
            {
                if (!beenReleased)
                {
                    specialAttack.Reset();
                    velocity = Vector2.Zero;
                    moveDirectionToggle = false;
                    blastBackTarget = 0;

                    isShooting = false;
                    isActing = false;

                    isActive = true;
                    beenReleased = true;
                    shootTimer = 0;
                    actionTimer = 0;
                    deathTimer = 0;
                    actionIndex = 0;
                    shootIndex = 0;
                    specialAttack.attackSwitch = false;

                    // Only the current boss's sprites start playing; the other bosses' sprites
                    // stay idle even though Load prepared them.
                    headSprite[bossIndex].isPlaying = true;
                    bodySprite[bossIndex].isPlaying = true;

                    if (hasExtraSprite == true)
                    {
                        // bossIndex - 1 maps Wizardus 1, Tankus 2 and Monarchus 3 onto extra slots
                        // 0, 1 and 2.
                        extraSprite[bossIndex - 1].isPlaying = true;
                    }

                    // The tables below set the knobs read by ShootTimer and ActionTimer. Cardinus
                    // on Normal, for example, starts its volley once 4000 ms have passed and steps
                    // every 180 ms for 29 steps, so the last step comes past 4000 + 28 * 180 =
                    // 9040 ms and the volley ends past 9220 ms.
                    switch (bossType)
                    {
                            #region Case Cardinus
                        case (ToolSet.BossType.Cardinus):
                            {
                                bulletCount = 35;
                                switch (ToolSet.DIFFICULTY)
                                {
                                        #region Beginner
                                    // Beginner and Easy differ only in shootCount and bulletSpeed.
                                    // behaviourIndex stays 0 in both and nothing switches it for
                                    // these difficulties, so Cardinus never runs its special
                                    // attack here.
                                    case ToolSet.Difficulty.BEGINNER:
                                        {
                                            MAXHP = 40000;
                                            shootFrequency = 180;
                                            shootDelay = 5000;
                                            shootCount = 19;
                                            shotCount = 1;
                                            actionFrequency = 100;
                                            actionDelay = 3600;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                        #region Easy
                                    case ToolSet.Difficulty.EASY:
                                        {
                                            MAXHP = 40000;
                                            shootFrequency = 180;
                                            shootDelay = 5000;
                                            shootCount = 29;
                                            shotCount = 1;
                                            actionFrequency = 100;
                                            actionDelay = 3600;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 12;
                                        } break;
                                        #endregion
                                        #region Normal
                                    case ToolSet.Difficulty.NORMAL:
                                        {
                                            MAXHP = 45000;
                                            shootFrequency = 180;
                                            shootDelay = 4000;
                                            shootCount = 29;
                                            shotCount = 3;
                                            actionFrequency = 100;
                                            actionDelay = 3300;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 15;
                                        } break;
                                        #endregion
                                        #region Difficult
                                    case ToolSet.Difficulty.RIDICULOUS:
                                        {
                                            MAXHP = 45000;
                                            shootFrequency = 180;
                                            shootDelay = 4000;
                                            shootCount = 29;
                                            shotCount = 3;
                                            actionFrequency = 100;
                                            actionDelay = 3000;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 15;
                                        } break;
                                        #endregion
                                        #region Masochistic
                                    // Masochistic starts at behaviourIndex 0 like Normal, but
                                    // raises actionFrequency to 150 and lowers actionDelay to
                                    // 2600, so its five special-attack steps begin sooner and are
                                    // spaced further apart.
                                    case ToolSet.Difficulty.MASOCHISTIC:
                                        {
                                            MAXHP = 45000;
                                            shootFrequency = 180;
                                            shootDelay = 4000;
                                            shootCount = 29;
                                            shotCount = 3;
                                            actionFrequency = 150;
                                            actionDelay = 2600;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 15;
                                        } break;
                                        #endregion
                                }
                            } break;
                            #endregion
                            #region Case Monarchus
                        case (ToolSet.BossType.Monarchus):
                            {
                                bulletCount = 50;
                                switch(ToolSet.DIFFICULTY)
                                {
                                        #region Beginner
                                    // Monarchus fires four bullets per step. Its shootCount grows
                                    // from 50 to 200 while shootFrequency falls from 250 to 100
                                    // ms, so a Normal volley ends past 5500 + 200 * 100 = 25500
                                    // ms.
                                    case ToolSet.Difficulty.BEGINNER:
                                        {
                                            MAXHP = 50000;
                                            shootFrequency = 250;
                                            shootDelay = 5500;
                                            shootCount = 50;
                                            shotCount = 4;
                                            actionFrequency = 50;
                                            actionDelay = 1500;
                                            actionCount = 7;
                                            behaviourIndex = 0;
                                            bulletSpeed = 7;
                                        } break;
                                        #endregion
                                        #region Easy
                                    case ToolSet.Difficulty.EASY:
                                        {
                                            MAXHP = 50000;
                                            shootFrequency = 200;
                                            shootDelay = 5500;
                                            shootCount = 100;
                                            shotCount = 4;
                                            actionFrequency = 50;
                                            actionDelay = 1500;
                                            actionCount = 7;
                                            behaviourIndex = 0;
                                            bulletSpeed = 7;
                                        } break;
                                        #endregion
                                        #region Normal
                                    case ToolSet.Difficulty.NORMAL:
                                        {
                                            MAXHP = 57000;
                                            shootFrequency = 100;
                                            shootDelay = 5500;
                                            shootCount = 200;
                                            shotCount = 4;
                                            actionFrequency = 50;
                                            actionDelay = 1500;
                                            actionCount = 7;
                                            behaviourIndex = 0;
                                            bulletSpeed = 7;
                                        } break;
                                        #endregion
                                        #region Difficult
                                    // behaviourIndex 666 makes both timers run at once, so special
                                    // attacks begin 4000 ms in whatever the volley is doing.
                                    // Ridiculous and Masochistic differ only in actionDelay, 4000
                                    // against 2000.
                                    case ToolSet.Difficulty.RIDICULOUS:
                                        {
                                            MAXHP = 57000;
                                            shootFrequency = 100;
                                            shootDelay = 5000;
                                            shootCount = 200;
                                            shotCount = 4;
                                            actionFrequency = 50;
                                            actionDelay = 4000;
                                            actionCount = 7;
                                            behaviourIndex = 666;
                                            bulletSpeed = 7;
                                        } break;
                                        #endregion
                                        #region Masochistic
                                    case ToolSet.Difficulty.MASOCHISTIC:
                                        {
                                            MAXHP = 57000;
                                            shootFrequency = 100;
                                            shootDelay = 5000;
                                            shootCount = 200;
                                            shotCount = 4;
                                            actionFrequency = 50;
                                            actionDelay = 2000;
                                            actionCount = 7;
                                            behaviourIndex = 666;
                                            bulletSpeed = 7;
                                        } break;
                                        #endregion
                                }
                            } break;
                            #endregion
                            #region Case Tankus
                        case (ToolSet.BossType.Tankus):
                            {
                                bulletCount = 35;
                                switch (ToolSet.DIFFICULTY)
                                {
                                        #region Beginner
                                    // Tankus makes one special-attack activation per action cycle
                                    // (actionCount 1). With behaviourIndex 0 only Normal ever
                                    // hands over to the action phase, so Beginner, Easy and
                                    // Ridiculous Tankus never fire one, while Masochistic starts
                                    // at 666 and runs both timers together.
                                    case ToolSet.Difficulty.BEGINNER:
                                        {
                                            MAXHP = 40000;
                                            shootFrequency = 650;
                                            shootDelay = 6000;
                                            shootCount = 10;
                                            shotCount = 1;
                                            actionFrequency = 1600;
                                            actionDelay = 3600;
                                            actionCount = 1;
                                            behaviourIndex = 0;
                                            bulletSpeed = 8;
                                        } break;
                                        #endregion
                                        #region Easy
                                    case ToolSet.Difficulty.EASY:
                                        {
                                            MAXHP = 45000;
                                            shootFrequency = 500;
                                            shootDelay = 6000;
                                            shootCount = 10;
                                            shotCount = 2;
                                            actionFrequency = 1600;
                                            actionDelay = 3600;
                                            actionCount = 1;
                                            behaviourIndex = 0;
                                            bulletSpeed = 8;
                                        } break;
                                        #endregion
                                        #region Normal
                                    case ToolSet.Difficulty.NORMAL:
                                        {
                                            MAXHP = 53000;
                                            shootFrequency = 300;
                                            shootDelay = 5000;
                                            shootCount = 21;
                                            shotCount = 2;
                                            actionFrequency = 1600;
                                            actionDelay = 1000;
                                            actionCount = 1;
                                            behaviourIndex = 0;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                        #region Difficult
                                    case ToolSet.Difficulty.RIDICULOUS:
                                        {
                                            MAXHP = 53000;
                                            shootFrequency = 200;
                                            shootDelay = 5000;
                                            shootCount = 42;
                                            shotCount = 2;
                                            actionFrequency = 1600;
                                            actionDelay = 3600;
                                            actionCount = 1;
                                            behaviourIndex = 0;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                        #region Masochistic
                                    case ToolSet.Difficulty.MASOCHISTIC:
                                        {
                                            MAXHP = 53000;
                                            shootFrequency = 200;
                                            shootDelay = 4500;
                                            shootCount = 42;
                                            shotCount = 2;
                                            actionFrequency = 1000;
                                            actionDelay = 4500;
                                            actionCount = 1;
                                            behaviourIndex = 666;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                }
                            } break;
                            #endregion
                            #region Case Wizardus
                        // Wizardus settings are the same on every difficulty except MAXHP and
                        // actionDelay; what changes with difficulty is mostly the pattern code in
                        // FireUpdate and whether ShootTimer hands over to the action phase.
                        case (ToolSet.BossType.Wizardus):
                            {
                                bulletCount = 50;
                                switch (ToolSet.DIFFICULTY)
                                {
                                        #region Beginner
                                    case ToolSet.Difficulty.BEGINNER:
                                        {
                                            MAXHP = 50000;
                                            shootFrequency = 350;
                                            shootDelay = 4500;
                                            shootCount = 21;
                                            shotCount = 6;
                                            actionFrequency = 1500;
                                            actionDelay = 2800;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                        #region Easy
                                    case ToolSet.Difficulty.EASY:
                                        {
                                            MAXHP = 55000;
                                            shootFrequency = 350;
                                            shootDelay = 4500;
                                            shootCount = 21;
                                            shotCount = 6;
                                            actionFrequency = 1500;
                                            actionDelay = 2800;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                        #region Normal
                                    case ToolSet.Difficulty.NORMAL:
                                        {
                                            MAXHP = 65000;
                                            shootFrequency = 350;
                                            shootDelay = 4500;
                                            shootCount = 21;
                                            shotCount = 6;
                                            actionFrequency = 1500;
                                            actionDelay = 3200;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                        #region Difficult
                                    case ToolSet.Difficulty.RIDICULOUS:
                                        {
                                            MAXHP = 65000;
                                            shootFrequency = 350;
                                            shootDelay = 4500;
                                            shootCount = 21;
                                            shotCount = 6;
                                            actionFrequency = 1500;
                                            actionDelay = 2800;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                        #region Masochistic
                                    case ToolSet.Difficulty.MASOCHISTIC:
                                        {
                                            MAXHP = 65000;
                                            shootFrequency = 350;
                                            shootDelay = 4500;
                                            shootCount = 21;
                                            shotCount = 6;
                                            actionFrequency = 1500;
                                            actionDelay = 2800;
                                            actionCount = 5;
                                            behaviourIndex = 0;
                                            bulletSpeed = 10;
                                        } break;
                                        #endregion
                                }
                            } break;
                            #endregion
                    }

                    // HP is filled here, after MAXHP has its real value; the earlier HP = MAXHP in
                    // Initialize used the placeholder 1.
                    HP = MAXHP;

                    // SetBullets sizes its list from bulletCount, which the table above has just
                    // set, so this call has to come after it.
                    SetBullets();
                }
            }

            /// <summary>
            /// Allocates one free-slot entry per usable bullet, so FireUpdate can never collect
            /// more indexes than the list holds. It then points shotDirection along X: +X for
            /// Monarchus and Wizardus, and -X, leftward on screen, for Cardinus and Tankus.
            /// </summary>
            private void SetBullets()
            {
                bulletsToShoot = new int[bulletCount];
                //Setting the basic direction of fire: "bullet specifics"
                switch (bossType)
                {
                    case (ToolSet.BossType.Monarchus):
                    case (ToolSet.BossType.Wizardus):
                        shotDirection = new Vector2(1, 0); break;
                    case (ToolSet.BossType.Cardinus):
                    case (ToolSet.BossType.Tankus):
                        shotDirection = new Vector2(-1, 0); break;
                }
                shotDirection.Normalize();
            }

            /// <summary>
            /// Called whenever the boss is clamped to its resting X, which for Cardinus happens
            /// again after every blast-back push. The flag limits the sound to the first clamp.
            /// </summary>
            private void CheckHealthBarSet()
            {
                if (!beenHealthBar)
                {
                    SoundManager.Play(12);
                    beenHealthBar = true;
                }
            }

        /// <summary>
        /// Allows the boss to update, handling shooting and animation
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Order within a frame: animate sprites, move the hitboxes to the current position,
            // apply velocity, start or continue dying, advance live bullets and fire any pending
            // step, then, unless dying, run the boss-specific movement and, once introduced, the
            // volley and action timers.
            if (isActive)
            {
                bodySprite[bossIndex].Update(gameTime);
                headSprite[bossIndex].Update(gameTime);
                if (hasExtraSprite == true)
                {
                    extraSprite[bossIndex - 1].Update(gameTime);
                }
                // The hitboxes are placed before velocity is added, so they trail the drawn boss
                // by one frame of movement. Monarchus is skipped here and placed in its own case
                // below.
                if (bossType != ToolSet.BossType.Monarchus)
                {
                    damageBounds.X = (int)(position.X + damageBoundsOffset.X);
                    damageBounds.Y = (int)(position.Y + damageBoundsOffset.Y);

                    collisionBounds.X = (int)(position.X + collisionBoundsOffset.X);
                    collisionBounds.Y = (int)(position.Y + collisionBoundsOffset.Y);
                }
                position += velocity;
                
                // Dying is entered on every frame while HP stays at or below zero; it performs its
                // one-time setup only on the first call.
                if (HP <= 0 && isActive == true)
                {
                    Dying(gameTime);
                }

                // Counts down by elapsed milliseconds while positive and stops once it reaches
                // zero or below.
                if (hitTimer > 0)
                {
                    hitTimer -= gameTime.ElapsedGameTime.Milliseconds;
                }
                // FireUpdate still runs while dying so bullets already in flight keep moving; its
                // own isDying test stops new shots.
                FireUpdate(gameTime);

                if (!isDying)
                {
                    #region bossSpecificMovement
                    switch (bossType)
                    {
                        case ToolSet.BossType.Cardinus:
                            // The Cardinus special attack follows the boss: it emits 250 pixels
                            // right of position, at the same height as the bullets, recomputed on
                            // every frame.
                            specialAttack.emitPosition.X = position.X + 250;
                            specialAttack.emitPosition.Y = position.Y + shotOffset.Y;

                            // Entry at -3 pixels per frame from X 1440 passes 790 after 217
                            // frames, when X is clamped and velocity zeroed. Any later push to the
                            // right by blast-back sets -3 again, so the boss drifts back and
                            // clamps once more.
                            if (position.X < 790)
                            {
                                velocity.X = 0;
                                position.X = 790;
                                CheckHealthBarSet();
                            }
                            else if (position.X != 790 && velocity.X != -3)
                            {
                                velocity.X = -3;
                            }

                            // Vertical bobbing runs while behaviourIndex is 0 on Beginner to
                            // Ridiculous, so on Normal and Ridiculous Cardinus holds still during
                            // its action phase. On Masochistic it bobs at all times except while
                            // it is shooting pattern 1.
                            if ((behaviourIndex == 0 &&
                                ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                                ||
                                (ToolSet.DIFFICULTY == ToolSet.Difficulty.MASOCHISTIC &&
                                (patternIndex != 1 || isShooting == false))
                                )
                            {
                                // Bob: accelerate 0.5 per frame toward the current end with speed
                                // capped at 5, and on passing Y 0 or 280 snap to that end and
                                // reverse. Velocity is not zeroed at the turn, so the boss
                                // overshoots a few pixels and eases back.
                                if (moveDirectionToggle == true)
                                {
                                    if (position.Y > 0)
                                    {
                                        if (velocity.Y > -5)
                                        {
                                            velocity.Y -= 0.5f;
                                        }
                                        else
                                            velocity.Y = -5;
                                    }
                                    else
                                    {
                                        position.Y = 0;
                                        moveDirectionToggle = false;
                                    }
                                }
                                else
                                {
                                    if (position.Y < 280)
                                    {
                                        if (velocity.Y < 5)
                                        {
                                            velocity.Y += 0.5f;
                                        }
                                        else
                                            velocity.Y = 5;
                                    }
                                    else
                                    {
                                        position.Y = 280;
                                        moveDirectionToggle = true;
                                    }
                                }
                            }
                            else
                            {
                                if (velocity.Y != 0)
                                {
                                    velocity.Y = 0;
                                }
                            }
                            //move back to the right when being shot:
                            if (blastBackTarget > 0)
                            {
                                position.X += 14;
                                blastBackTarget -= 14;
                            }
                            break;
                        // Monarchus slides in to X 960 and does not bob. Its hitboxes are placed
                        // only on the frame it is clamped, so they stay at (-2000, -2000) while it
                        // slides in and do not follow the jitter while it dies.
                        case ToolSet.BossType.Monarchus:
                            if (position.X < 960)
                            {
                                velocity.X = 0;
                                position.X = 960;
                                CheckHealthBarSet();

                                damageBounds.X = (int)(position.X + damageBoundsOffset.X);
                                damageBounds.Y = (int)(position.Y + damageBoundsOffset.Y);

                                collisionBounds.X = (int)(position.X + collisionBoundsOffset.X);
                                collisionBounds.Y = (int)(position.Y + collisionBoundsOffset.Y);
                            }
                            else if (position.X != 960 && velocity.X != -3)
                            {
                                velocity.X = -3;
                            }
                            break;
                        // Tankus slides in to X 1030. Its head animation is stopped whenever no
                        // volley is in progress, and ShootTimer restarts it at the next volley.
                        case ToolSet.BossType.Tankus:
                            if (position.X < 1030)
                            {
                                velocity.X = 0;
                                position.X = 1030;
                                CheckHealthBarSet();
                            }
                            else if (position.X != 1030 && velocity.X != -3)
                            {
                                velocity.X = -3;
                            }
                            if (!isShooting)
                            {
                                headSprite[bossIndex].isPlaying = false;
                            }
                            break;
                        case ToolSet.BossType.Wizardus:
                            if (position.X < 1030)
                            {
                                velocity.X = 0;
                                position.X = 1030;
                                CheckHealthBarSet();
                            }
                            else if (position.X != 1030 && velocity.X != -3)
                            {
                                velocity.X = -3;
                            }
                            // Gentle bob between Y 235 and 245 using the same snap-and-reverse
                            // scheme as Cardinus, but with 0.05 acceleration and a speed cap of 1.
                            if (moveDirectionToggle == true)
                            {
                                if (position.Y > 235)
                                {
                                    if (velocity.Y > -1)
                                    {
                                        velocity.Y -= 0.05f;
                                    }
                                    else
                                        velocity.Y = -1;
                                }
                                else
                                {
                                    position.Y = 235;
                                    moveDirectionToggle = false;
                                }
                            }
                            else
                            {
                                if (position.Y < 245)
                                {
                                    if (velocity.Y < 1)
                                    {
                                        velocity.Y += 0.05f;
                                    }
                                    else
                                        velocity.Y = 1;
                                }
                                else
                                {
                                    position.Y = 245;
                                    moveDirectionToggle = true;
                                }
                            }

                            // The extra sprite copies the head's frame and play state so the two
                            // animate as one piece.
                            extraSprite[bossIndex - 1].frameIndex = headSprite[bossIndex].frameIndex;
                            extraSprite[bossIndex - 1].isPlaying = headSprite[bossIndex].isPlaying;

                            // Head pose follows the phase: during volleys, behaviourIndex 0, the
                            // head plays until it comes back to frame 0 and rests there; in the
                            // action phase it plays to frame 2 and rests there.
                            if (behaviourIndex == 0)
                            {
                                if (headSprite[bossIndex].frameIndex != 0)
                                {
                                    headSprite[bossIndex].isPlaying = true;
                                }
                                else
                                {
                                    headSprite[bossIndex].isPlaying = false;
                                    headSprite[bossIndex].frameIndex = 0;
                                }
                            }
                            else
                            {
                                if (headSprite[bossIndex].frameIndex != 2)
                                {
                                    headSprite[bossIndex].isPlaying = true;
                                }
                                else
                                {
                                    headSprite[bossIndex].isPlaying = false;
                                    headSprite[bossIndex].frameIndex = 2;
                                }
                            }
                            break;
                    }
                    #endregion

                    // Nothing attacks until Begin sets beenIntroduced, so the boss can slide in
                    // and animate first without firing; the special attack is only updated after
                    // that as well.
                    if (beenIntroduced)
                    {
                        ShootTimer(gameTime);
                        ActionTimer(gameTime);
                        if (specialAttack != null)
                        {
                            specialAttack.Update(gameTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every active frame. It scans the first bulletCount shared bullets, updating and
        /// trailing the live ones and listing the idle ones, then, if canFire is set, fires one
        /// pattern for the current boss, difficulty and patternIndex from the listed slots.
        /// </summary>
        public void FireUpdate(GameTime gameTime)
        {
            // Restarting at 0 refills the free list from the front on every frame, so the first
            // entries always name bullets found idle in this scan.
            bulletShootIndex = 0;
            // With no shared array, both the bullet updates and firing are skipped, and canFire
            // stays set until a frame where the array exists.
            if (ToolSet.bossBulletArray != null)
            {
                for (int i = 0; i < bulletCount; i++)
                {
                    if (ToolSet.bossBulletArray[i].isActive == false)
                    {
                        bulletsToShoot[bulletShootIndex] = i;
                        bulletShootIndex++;
                    }
                    else //update the shooting objects
                    {
                        ToolSet.bossBulletArray[i].Update(gameTime);
                        // The trail for slot i is recolored to its bullet's current color on each
                        // frame before particles are added at the bullet's position.
                        ToolSet.bossBulletTrailArray[i].SetColor(ToolSet.bossBulletArray[i].colorIndex);
                        ToolSet.bossBulletTrailArray[i].AddParticles(ToolSet.bossBulletArray[i].position);
                    }
                }

                #region Firing routines:
                // Firing needs enough idle slots (shotCount), an active boss that is not dying,
                // and a step raised by ShootTimer. If slots are short, canFire stays true and the
                // step fires on a later frame once bullets free up.
                if (bulletShootIndex >= shotCount && isActive == true && !isDying)
                {
                    if (canFire == true)
                    {
                        // Directions below come from Matrix.CreateRotationZ(a), whose M11 is cos a
                        // and M12 is sin a, so (M12, M11) = (sin a, cos a): angle 0 points down
                        // the screen (+Y) and -pi/2 points left (-X).
                        Vector2 mvDirection = new Vector2();
                        Vector2 mvRight = Vector2.Zero;
                        Vector2 mvLeft = Vector2.Zero;
                        Matrix rotationMatrix0;
                        Matrix rotationMatrix1;
                        Matrix rotationMatrix2;
                        Matrix rotationMatrix;
                        float angleRotation;
                        int colorIndexTemp;
                        int offset;

                        switch (bossType)
                        {
                                #region CASE Cardinus
                            case ToolSet.BossType.Cardinus:
                                {
                                    switch (ToolSet.DIFFICULTY)
                                    {
                                            #region Beginner
                                        // Beginner Cardinus fires one straight bullet on even
                                        // steps only, but plays the shot sound on every step; with
                                        // shootCount 19 the bullets go out on steps 2 to 18, nine
                                        // per volley.
                                        case ToolSet.Difficulty.BEGINNER:
                                            if (shootIndex % 2 == 0)
                                            {
                                                ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                    position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                            }
                                            SoundManager.Play(ToolSet.SNDindex.ricochet); break;
                                            #endregion
                                            #region Easy
                                        // Easy fires one straight bullet on every step, 29 per
                                        // volley at speed 12.
                                        case ToolSet.Difficulty.EASY:
                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                            SoundManager.Play(ToolSet.SNDindex.ricochet); break;
                                            #endregion
                                            #region Normal
                                        case ToolSet.Difficulty.NORMAL:
                                        case ToolSet.Difficulty.RIDICULOUS:
                                        case ToolSet.Difficulty.MASOCHISTIC:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region Pattern Shotgun
                                                    // Shotgun: two bullets at -pi/2 minus and plus 0.30,
                                                    // about (-0.955, -0.296) and (-0.955, 0.296), so
                                                    // left and slightly up or down, with 0.20 and -0.20
                                                    // as the extra Fire argument. Entry 0 of the free
                                                    // list is left unused here.
                                                    case 0:
                                                        angleRotation = (-(float)(Math.PI) / 2);
                                                        rotationMatrix1 = Matrix.CreateRotationZ(angleRotation - (float)0.30);
                                                        rotationMatrix2 = Matrix.CreateRotationZ(angleRotation + (float)0.30);

                                                        mvRight.X = rotationMatrix1.M12;
                                                        mvRight.Y = rotationMatrix1.M11;
                                                        mvLeft.X = rotationMatrix2.M12;
                                                        mvLeft.Y = rotationMatrix2.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, bulletSpeed * (mvRight), (float)0.20, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * (mvLeft), (float)-0.20, colorIndex);
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region Pattern Cross
                                                    // Cross: three arms 2pi/3 apart, turned 0.30 rad
                                                    // further on each step, so step 3 starts at 0.90
                                                    // rad. They move at 0.3 * bulletSpeed, which is 4.5
                                                    // at speed 15, and step 1 heads about (0.296,
                                                    // 0.955), mostly down.
                                                    case 1:
                                                        angleRotation = ((float)0.30 * shootIndex);
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix1 = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) * 2 / 3));
                                                        rotationMatrix2 = Matrix.CreateRotationZ(angleRotation - ((float)(Math.PI) * 2 / 3));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvRight.X = rotationMatrix1.M12;
                                                        mvRight.Y = rotationMatrix1.M11;
                                                        mvLeft.X = rotationMatrix2.M12;
                                                        mvLeft.Y = rotationMatrix2.M11;

                                                        if (ToolSet.DIFFICULTY == ToolSet.Difficulty.MASOCHISTIC)
                                                        {
                                                            colorIndexTemp = (int)(ToolSet.Color.Rainbow);
                                                        }
                                                        else
                                                        {
                                                            colorIndexTemp = colorIndex;
                                                        }

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * (float)0.3 * shotDirection, colorIndexTemp);
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, bulletSpeed * (float)0.3 * mvRight, colorIndexTemp);
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * (float)0.3 * mvLeft, colorIndexTemp);
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                        #endregion
                                                }
                                            } break;
                                            #endregion
                                    }
                                } break;
                            #endregion
                            #region CASE Monarchus
                            case ToolSet.BossType.Monarchus:
                                {
                                    switch (ToolSet.DIFFICULTY)
                                    {
                                            #region Beginner
                                        case ToolSet.Difficulty.BEGINNER:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region PatternSpiral
                                                    // Monarchus spiral: four bullets along
                                                    // shotDirection, its opposite and the two
                                                    // perpendiculars (angle + pi/2) form a cross that
                                                    // turns -0.28559935 + 0.02 = -0.26559935 rad per
                                                    // step; the body color changes every 20 steps.
                                                    case 0:
                                                        if (shootIndex % 20 == 0)
                                                        {
                                                            ChangeColor();
                                                        }
                                                        // Worked example: step 3 gives an angle of about
                                                        // -0.797 rad, shotDirection about (-0.715, 0.699)
                                                        // and mvDirection about (0.699, 0.715), so the four
                                                        // arms point down-left, up-right, down-right and
                                                        // up-left.
                                                        angleRotation = ((float)-0.28559935 * shootIndex) + ((float)0.02 * shootIndex);
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), colorIndex);
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternPinWheel
                                                    // Pinwheel: the same four-arm cross at 0.19634955
                                                    // rad times the step number, with the sign chosen by
                                                    // moveDirectionToggle, which flips every 16 steps.
                                                    // As the angle is step times rate, the flip at step
                                                    // 16 jumps the cross from +16 times the rate to -16
                                                    // times it.
                                                    case 1:
                                                        if (shootIndex % 16 == 0)
                                                        {
                                                            ChangeColor();
                                                            if (moveDirectionToggle == true)
                                                            {
                                                                moveDirectionToggle = false;
                                                            }
                                                            else
                                                            {
                                                                moveDirectionToggle = true;
                                                            }
                                                        }

                                                        if (moveDirectionToggle == true)
                                                        {
                                                            angleRotation = (shootIndex * (float)0.19634955);
                                                        }
                                                        else
                                                        {
                                                            angleRotation = ((shootIndex) * (float)-0.19634955);
                                                        }
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), colorIndex);
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                        #endregion
                                                } break;
                                            }
                                            #endregion
                                            #region Easy and Normal

                                        case ToolSet.Difficulty.EASY:
                                        case ToolSet.Difficulty.NORMAL:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region PatternSpiral2

                                                    // Spiral2: adding k * pi/2 per step rotates the
                                                    // four-arm cross onto itself, so what shows is a
                                                    // turn of 0.04 rad per step through k mod 40 (the
                                                    // Floor term), shifted by -pi/4 and then by -0.45.
                                                    // Spin direction flips every 40 steps and the color
                                                    // every 10.
                                                    case 0:
                                                        if (shootIndex % 10 == 0)
                                                        {
                                                            ChangeColor();
                                                        }
                                                        if (shootIndex % 40 == 0)
                                                        {
                                                            if (moveDirectionToggle == true)
                                                            {
                                                                moveDirectionToggle = false;
                                                            }
                                                            else
                                                            {
                                                                moveDirectionToggle = true;
                                                            }
                                                        }

                                                        angleRotation = 0;

                                                        if (moveDirectionToggle == true)
                                                        {
                                                            // With the toggle on, the 0.04 term is negated so
                                                            // the cross turns the other way; at step 41, for
                                                            // example, the term is -0.04 * 1.
                                                            angleRotation = (shootIndex * ((float)(Math.PI/2)) + ((float)-0.04 * (shootIndex - (40 * (int)(Math.Floor((double)shootIndex / 40)))) - ((float)(Math.PI) / 4)));

                                                        }
                                                        else
                                                        {
                                                            // With the toggle off at step 2: 2 * pi/2 + 0.04 * 2
                                                            // - pi/4 is about 2.436 rad, and the -0.45 below
                                                            // makes shotDirection's angle about 1.986 rad.
                                                            angleRotation =
                                                                (shootIndex * ((float)(Math.PI / 2)) + ((float)0.04 * (shootIndex - (40 * (int)(Math.Floor((double)shootIndex / 40))))) - ((float)(Math.PI) / 4));

                                                        }
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation - (float)0.45);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2) - (float)0.45);

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), colorIndex);
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternSpiral
                                                    // Same spiral as the Beginner pattern 0, but the
                                                    // color changes every 10 steps instead of every 20.
                                                    case 1:
                                                        if (shootIndex % 10 == 0)
                                                        {
                                                            ChangeColor();
                                                        }
                                                        angleRotation = ((float)-0.28559935 * shootIndex) + ((float)0.02 * shootIndex);
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), colorIndex);
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternPinWheel
                                                    // Pinwheel that flips direction every 8 steps
                                                    // instead of 16, changing color at each flip.
                                                    case 2:
                                                        if (shootIndex % 8 == 0)
                                                        {
                                                            ChangeColor();
                                                            if (moveDirectionToggle == true)
                                                            {
                                                                moveDirectionToggle = false;
                                                            }
                                                            else
                                                            {
                                                                moveDirectionToggle = true;
                                                            }
                                                        }

                                                        if (moveDirectionToggle == true)
                                                        {
                                                            angleRotation = (shootIndex * (float)0.19634955);
                                                        }
                                                        else
                                                        {
                                                            angleRotation = ((shootIndex) * (float)-0.19634955);
                                                        }
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, colorIndex);
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), colorIndex);
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                        #endregion
                                                } break;
                                            }
                                            #endregion
                                            #region Difficult

                                        // Ridiculous repeats the Easy and Normal shapes with every
                                        // bullet rainbow and no color changes. Pattern 1 turns
                                        // faster, at -(0.3926991 + 0.02) = -0.4126991 rad per
                                        // step.
                                        case ToolSet.Difficulty.RIDICULOUS:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region PatternSpiral2
                                                    case 0:
                                                        if (shootIndex % 40 == 0)
                                                        {
                                                            if (moveDirectionToggle == true)
                                                            {
                                                                moveDirectionToggle = false;
                                                            }
                                                            else
                                                            {
                                                                moveDirectionToggle = true;
                                                            }
                                                        }

                                                        angleRotation = 0;

                                                        if (moveDirectionToggle == true)
                                                        {
                                                            angleRotation = (shootIndex * ((float)(Math.PI / 2)) + ((float)-0.04 * (shootIndex - (40 * (int)(Math.Floor((double)shootIndex / 40)))) - ((float)(Math.PI) / 4)));

                                                        }
                                                        else
                                                        {
                                                            angleRotation =
                                                                (shootIndex * ((float)(Math.PI / 2)) + ((float)0.04 * (shootIndex - (40 * (int)(Math.Floor((double)shootIndex / 40))))) - ((float)(Math.PI) / 4));

                                                        }
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation - (float)0.45);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2) - (float)0.45);

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), (int)(ToolSet.Color.Rainbow));
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternSpiral
                                                    case 1:
                                                        angleRotation = ((float)-0.3926991 * shootIndex) - ((float)0.02 * shootIndex);
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), (int)(ToolSet.Color.Rainbow));
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternPinWheel
                                                    case 2:
                                                        if (shootIndex % 8 == 0)
                                                        {
                                                            if (moveDirectionToggle == true)
                                                            {
                                                                moveDirectionToggle = false;
                                                            }
                                                            else
                                                            {
                                                                moveDirectionToggle = true;
                                                            }
                                                        }

                                                        if (moveDirectionToggle == true)
                                                        {
                                                            angleRotation = (shootIndex * (float)0.19634955);
                                                        }
                                                        else
                                                        {
                                                            angleRotation = ((shootIndex) * (float)-0.19634955);
                                                        }
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), (int)(ToolSet.Color.Rainbow));
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                        #endregion
                                                }
                                            } break;
                                            #endregion
                                            #region masochistic

                                        // Masochistic: pattern 0 uses a 0.55 offset instead of
                                        // 0.45; pattern 1 turns 0.3726991 rad per step and flips
                                        // direction at steps 100 and 200; pattern 2 turns
                                        // 0.2617994 per step and flips every 7. All bullets are
                                        // rainbow.
                                        case ToolSet.Difficulty.MASOCHISTIC:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region PatternSpiral2
                                                    case 0:
                                                        if (shootIndex % 40 == 0)
                                                        {
                                                            if (moveDirectionToggle == true)
                                                            {
                                                                moveDirectionToggle = false;
                                                            }
                                                            else
                                                            {
                                                                moveDirectionToggle = true;
                                                            }
                                                        }

                                                        angleRotation = 0;

                                                        if (moveDirectionToggle == true)
                                                        {
                                                            angleRotation = (shootIndex * ((float)(Math.PI / 2)) + ((float)-0.04 * (shootIndex - (40 * (int)(Math.Floor((double)shootIndex / 40)))) - ((float)(Math.PI) / 4)));

                                                        }
                                                        else
                                                        {
                                                            angleRotation =
                                                                (shootIndex * ((float)(Math.PI / 2)) + ((float)0.04 * (shootIndex - (40 * (int)(Math.Floor((double)shootIndex / 40))))) - ((float)(Math.PI) / 4));

                                                        }
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation - (float)0.55);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2) - (float)0.55);

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), (int)(ToolSet.Color.Rainbow));
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternSpiral
                                                    case 1:
                                                        if (shootIndex % 100 == 0)
                                                        {
                                                            if (moveDirectionToggle == true)
                                                            {
                                                                moveDirectionToggle = false;
                                                            }
                                                            else
                                                            {
                                                                moveDirectionToggle = true;
                                                            }
                                                        }
                                                        angleRotation = 0;
                                                        if (moveDirectionToggle == true)
                                                        {
                                                            angleRotation = ((float)0.3926991 * shootIndex) - ((float)0.02 * shootIndex);
                                                        }
                                                        else
                                                        {
                                                            angleRotation = ((float)-0.3926991 * shootIndex) + ((float)0.02 * shootIndex);
                                                        }
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), (int)(ToolSet.Color.Rainbow));
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternPinWheel
                                                    case 2:
                                                        if (shootIndex % 7 == 0)
                                                        {
                                                            if (moveDirectionToggle == true)
                                                            {
                                                                moveDirectionToggle = false;
                                                            }
                                                            else
                                                            {
                                                                moveDirectionToggle = true;
                                                            }
                                                        }

                                                        if (moveDirectionToggle == true)
                                                        {
                                                            angleRotation = (shootIndex * (float)0.2617994);
                                                        }
                                                        else
                                                        {
                                                            angleRotation = ((shootIndex) * (float)-0.2617994);
                                                        }
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix = Matrix.CreateRotationZ(angleRotation + ((float)(Math.PI) / 2));

                                                        shotDirection.X = rotationMatrix0.M12;
                                                        shotDirection.Y = rotationMatrix0.M11;
                                                        mvDirection.X = rotationMatrix.M12;
                                                        mvDirection.Y = rotationMatrix.M11;

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            position + shotOffset, bulletSpeed * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                            position + shotOffset, -(bulletSpeed * shotDirection), (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                            position + shotOffset, bulletSpeed * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                            position + shotOffset, -(bulletSpeed * mvDirection), (int)(ToolSet.Color.Rainbow));
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                        #endregion
                                                }
                                            } break;
                                            #endregion
                                    }
                                } break;
                            #endregion
                            #region CASE Tankus
                            // Tankus patterns never change shotDirection, so it stays (-1, 0), and
                            // mvDirection = (shotDirection.Y, shotDirection.X) * s becomes (0,
                            // -s), a vertical nudge added to or taken from the leftward velocity.
                            case ToolSet.BossType.Tankus:
                                {
                                    switch (ToolSet.DIFFICULTY)
                                    {
                                            #region Beginner
                                        case ToolSet.Difficulty.BEGINNER:
                                            {
                                                // Beginner changes color on every step and fires one
                                                // straight bullet; ChangeColor plays its own sound,
                                                // so each step plays two sounds together with the
                                                // shot sound below.
                                                ChangeColor();
                                                ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                    position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                            } break;
                                            #endregion
                                            #region Easy and Normal
                                        case ToolSet.Difficulty.EASY:
                                        case ToolSet.Difficulty.NORMAL:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region Pattern Pair
                                                    // Pair: with speed 10, even steps fire two bullets
                                                    // at (-10, -1.8) and (-10, 1.8); odd steps change
                                                    // color and fire one straight shot at (-10, 0).
                                                    case 0:
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            mvDirection = Vector2.Multiply(new Vector2(shotDirection.Y, shotDirection.X), (float)1.8);
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection + mvDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection - mvDirection, colorIndex);
                                                        }
                                                        else
                                                        {
                                                            ChangeColor();
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection, colorIndex);
                                                        }
                                                        break;
                                                    #endregion
                                                    #region Pattern Wave
                                                    // Wave: even steps fire at (-speed, 2.2) with -0.04
                                                    // as the extra Fire argument, odd steps at (-speed,
                                                    // -2.2) with 0.04; the color changes on every even
                                                    // step.
                                                    case 1:
                                                        mvDirection = Vector2.Multiply(new Vector2(shotDirection.Y, shotDirection.X), (float)2.2);
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            ChangeColor();
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection - mvDirection, (float)-0.04, colorIndex);
                                                        }
                                                        else
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection + mvDirection, (float)0.04, colorIndex);
                                                        }
                                                        break;
                                                    #endregion
                                                    #region Pattern Shotgun
                                                    // Shotgun: even steps fire two colored bullets at
                                                    // 0.7 * speed, (-7, 2.6) and (-7, -2.6) for speed
                                                    // 10; odd steps fire two slow rainbow ones at (-3,
                                                    // 2.6) and (-3, -2.6).
                                                    case 2:
                                                        mvDirection = Vector2.Multiply(new Vector2(shotDirection.Y, shotDirection.X), (float)2.6);
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            ChangeColor();
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, (bulletSpeed * (float)0.7) * shotDirection - mvDirection, (float)-0.05, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, (bulletSpeed * (float)0.7) * shotDirection + mvDirection, (float)0.05, colorIndex);
                                                        }
                                                        else
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, (bulletSpeed * (float)0.3) * shotDirection - mvDirection, (float)-0.05,
                                                                (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, (bulletSpeed * (float)0.3) * shotDirection + mvDirection, (float)0.05,
                                                                (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        break;
                                                        #endregion
                                                }
                                            } break;
                                            #endregion
                                            #region Difficult and Masochistic

                                        // Ridiculous and Masochistic reuse the shapes above, all
                                        // in rainbow and without color changes, and add pattern 3,
                                        // which is reachable because ShootTimer draws rnd.Next(4)
                                        // for these difficulties.
                                        case ToolSet.Difficulty.RIDICULOUS:
                                        case ToolSet.Difficulty.MASOCHISTIC:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region Pattern Pair
                                                    case 0:
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            mvDirection = Vector2.Multiply(new Vector2(shotDirection.Y, shotDirection.X), (float)1.8);
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection + mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection - mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        else
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        break;
                                                    #endregion
                                                    #region Pattern Wave
                                                    case 1:
                                                        mvDirection = Vector2.Multiply(new Vector2(shotDirection.Y, shotDirection.X), (float)2.2);
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection - mvDirection, (float)-0.04,
                                                                (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        else
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection + mvDirection, (float)0.04, (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        break;
                                                    #endregion
                                                    #region Pattern Shotgun
                                                    case 2:
                                                        mvDirection = Vector2.Multiply(new Vector2(shotDirection.Y, shotDirection.X), (float)2.6);
                                                        if (shootIndex % 2 == 0)
                                                        {

                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, (bulletSpeed * (float)0.7) * shotDirection - mvDirection, (float)-0.05,
                                                                (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, (bulletSpeed * (float)0.7) * shotDirection + mvDirection, (float)0.05,
                                                                (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        else
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, (bulletSpeed * (float)0.3) * shotDirection - mvDirection, (float)-0.05,
                                                                (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, (bulletSpeed * (float)0.3) * shotDirection + mvDirection, (float)0.05,
                                                                (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        break;
                                                    #endregion
                                                    #region Pattern Assault
                                                    // Assault: 3 * mvDirection is (0, -9.6), so the two
                                                    // bullets leave at (-10, 9.6) and (-10, -9.6), steep
                                                    // diagonals, with the extra argument swapping
                                                    // between -0.3/0.2 and -0.2/0.3 on alternate steps.
                                                    case 3:
                                                        mvDirection = Vector2.Multiply(new Vector2(shotDirection.Y, shotDirection.X), (float)3.2);
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection - 3 * mvDirection, (float)-0.3,
                                                                (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection + 3 * mvDirection, (float)0.2,
                                                                (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        else
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection - 3 * mvDirection, (float)-0.2,
                                                                (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection + 3 * mvDirection, (float)0.3,
                                                                (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        break;
                                                        #endregion
                                                }
                                            } break;
                                            #endregion
                                    }
                                    // Tankus plays the shot sound once per step here, after
                                    // whichever pattern ran, including the Beginner branch.
                                    SoundManager.Play(ToolSet.SNDindex.ricochet);
                                } break;
                            #endregion
                            #region CASE Wizardus
                            // Wizardus patterns mostly fire from fixed screen points instead of
                            // from the boss, and use bulletSpeed / 2, which is 5 because Wizardus
                            // always has speed 10.
                            case ToolSet.BossType.Wizardus:
                                {
                                    switch (ToolSet.DIFFICULTY)
                                    {
                                            #region Beginner and Easy
                                        case ToolSet.Difficulty.BEGINNER:
                                        case ToolSet.Difficulty.EASY:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region PatternCross
                                                    // Cross: the bullet direction sweeps 0.06 rad per
                                                    // step, starting near -pi/2, which is left. At step
                                                    // 1 it heads about (-0.998, 0.06), and by step 21
                                                    // about (-0.306, 0.952), mostly down.
                                                    case 0:
                                                        angleRotation = 0;
                                                        angleRotation = ((float)0.06 * shootIndex) - ((float)(Math.PI) / 2);
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix1 = Matrix.CreateRotationZ(angleRotation - (float)0.30);
                                                        rotationMatrix2 = Matrix.CreateRotationZ(angleRotation + (float)0.30);

                                                        shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                        mvRight = new Vector2(rotationMatrix1.M12, rotationMatrix1.M11);
                                                        mvLeft = new Vector2(rotationMatrix2.M12, rotationMatrix2.M11);

                                                        // ChangeColor runs on every step of this pattern, so
                                                        // the body color and the bossAction sound change on
                                                        // each step, and the bullet takes the new color.
                                                        colorIndexTemp = 0;
                                                        ChangeColor();
                                                        colorIndexTemp = colorIndex;

                                                        // Beginner fires only on even steps, Easy on every
                                                        // step.
                                                        if ((ToolSet.DIFFICULTY == ToolSet.Difficulty.BEGINNER && shootIndex % 2 == 0) || ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY)
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                    position + shotOffset, bulletSpeed * shotDirection, colorIndexTemp);
                                                        }
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternCurtain
                                                    // Curtain: angle 0 gives (0, 1), falling, and -pi/2
                                                    // gives (-1, 0), moving left. Even steps drop five
                                                    // rainbow bullets from y 10 at x 40 to 1040; on
                                                    // Easy, odd steps also send six colored bullets left
                                                    // from x 990.
                                                    case 1:
                                                        rotationMatrix0 = Matrix.CreateRotationZ(0);
                                                        rotationMatrix = Matrix.CreateRotationZ(-(float)(Math.PI) / 2);

                                                        shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                        mvDirection = new Vector2(rotationMatrix.M12, rotationMatrix.M11);

                                                        // With -440 the leftward row starts at y 100, 350,
                                                        // 600, 950, 1200 and 1550.
                                                        offset = -440; //offset for every other shot

                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                new Vector2(40, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                new Vector2(290, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                new Vector2(540, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                new Vector2(790, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[4]].Fire(
                                                                new Vector2(1040, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        }
                                                        else if (ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY)
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                new Vector2(990, -340 - offset), bulletSpeed / 2 * mvDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                new Vector2(990, -90 - offset), bulletSpeed / 2 * mvDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                new Vector2(990, 160 - offset), bulletSpeed / 2 * mvDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                new Vector2(990, 510 - offset), bulletSpeed / 2 * mvDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[4]].Fire(
                                                                new Vector2(990, 760 - offset), bulletSpeed / 2 * mvDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[5]].Fire(
                                                                new Vector2(990, 1110 - offset), bulletSpeed / 2 * mvDirection, colorIndex);
                                                            SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        }
                                                        break;
                                                    #endregion
                                                    #region PatternWindows
                                                    // Windows: on even steps four bullets fall
                                                    // diagonally from the top; steps divisible by 4 go
                                                    // down-right from spawn points shifted 450 left, the
                                                    // others go down-left from points shifted 450 right.
                                                    // Odd steps fire nothing.
                                                    case 2:
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            offset = 0;

                                                            //left-right
                                                            if (shootIndex % 4 == 0)
                                                            {
                                                                angleRotation = (float)(Math.PI) / 4;
                                                                offset = -450;
                                                            }
                                                            else
                                                            {
                                                                angleRotation = -(float)(Math.PI) / 4;
                                                                offset = 450;
                                                            }
                                                            rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                            // The color changes on Beginner every 4 steps and on
                                                            // Easy on every firing step, that is every 2.
                                                            if ((shootIndex % 4 == 0 && (int)(ToolSet.DIFFICULTY) == (int)ToolSet.Difficulty.BEGINNER) || ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY)
                                                            {
                                                                ChangeColor();
                                                            }

                                                            colorIndexTemp = colorIndex;
                                                            shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                new Vector2(40 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, colorIndexTemp);
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                new Vector2(340 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, colorIndexTemp);
                                                            ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                new Vector2(640 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, colorIndexTemp);
                                                            ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                new Vector2(940 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, colorIndexTemp);
                                                            SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        }
                                                        break;
                                                    #endregion
                                                }
                                            } break;
                                            #endregion
                                            #region Normal and Difficult

                                        // Normal keeps colored bullets with a color change per
                                        // shot, while Ridiculous uses rainbow. This cross fires
                                        // two bullets, along shotDirection and 0.30 rad further
                                        // along (mvLeft).
                                        case ToolSet.Difficulty.NORMAL:
                                        case ToolSet.Difficulty.RIDICULOUS:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region PatternCross
                                                    case 0:
                                                        angleRotation = 0;
                                                        angleRotation = ((float)0.06 * shootIndex) - ((float)(Math.PI) / 2);
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix1 = Matrix.CreateRotationZ(angleRotation - (float)0.30);
                                                        rotationMatrix2 = Matrix.CreateRotationZ(angleRotation + (float)0.30);

                                                        shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                        mvRight = new Vector2(rotationMatrix1.M12, rotationMatrix1.M11);
                                                        mvLeft = new Vector2(rotationMatrix2.M12, rotationMatrix2.M11);

                                                        colorIndexTemp = 0;
                                                        if (ToolSet.DIFFICULTY == ToolSet.Difficulty.NORMAL)
                                                        {
                                                            ChangeColor();
                                                            colorIndexTemp = colorIndex;
                                                        }
                                                        else
                                                        {
                                                            colorIndexTemp = (int)(ToolSet.Color.Rainbow);
                                                        }

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection, colorIndexTemp);
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, bulletSpeed * (mvLeft), colorIndexTemp);

                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternCurtain
                                                    case 1:
                                                        rotationMatrix0 = Matrix.CreateRotationZ(0);
                                                        rotationMatrix = Matrix.CreateRotationZ(-(float)(Math.PI) / 2);

                                                        shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                        mvDirection = new Vector2(rotationMatrix.M12, rotationMatrix.M11);

                                                        offset = 0; //offset for every other shot

                                                        // Normal keeps the leftward row fixed at offset
                                                        // -440. Ridiculous uses -20 per step, so later rows
                                                        // start lower: at step 3 the first bullet starts at
                                                        // y -280, at step 5 at y -240.
                                                        switch (ToolSet.DIFFICULTY)
                                                        {
                                                            case ToolSet.Difficulty.NORMAL: offset = -440; break;
                                                            case ToolSet.Difficulty.RIDICULOUS: offset = -shootIndex * 20; break;
                                                        }

                                                        // Here even steps drop six bullets in the body color
                                                        // at 200-pixel spacing, and odd steps always fire
                                                        // the rainbow row moving left.
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                new Vector2(40, 10), bulletSpeed / 2 * shotDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                new Vector2(240, 10), bulletSpeed / 2 * shotDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                new Vector2(440, 10), bulletSpeed / 2 * shotDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                new Vector2(640, 10), bulletSpeed / 2 * shotDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[4]].Fire(
                                                                new Vector2(840, 10), bulletSpeed / 2 * shotDirection, colorIndex);
                                                            ToolSet.bossBulletArray[bulletsToShoot[5]].Fire(
                                                                new Vector2(1040, 10), bulletSpeed / 2 * shotDirection, colorIndex);
                                                        }
                                                        else
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                new Vector2(990, -340 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                new Vector2(990, -140 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                new Vector2(990, 140 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                new Vector2(990, 340 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[4]].Fire(
                                                                new Vector2(990, 540 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[5]].Fire(
                                                                new Vector2(990, 740 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternWindows
                                                    // Spawn x is fixed at 40 to 1040 in 250-pixel steps,
                                                    // so on these difficulties only the diagonal
                                                    // direction alternates between firing steps.
                                                    case 2:
                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            offset = 0;

                                                            //left-right
                                                            if (shootIndex % 4 == 0)
                                                            {
                                                                angleRotation = (float)(Math.PI) / 4;
                                                                offset = -450;
                                                            }
                                                            else
                                                            {
                                                                angleRotation = -(float)(Math.PI) / 4;
                                                                offset = 450;
                                                            }
                                                            rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);

                                                            if (ToolSet.DIFFICULTY == ToolSet.Difficulty.NORMAL)
                                                            {
                                                                ChangeColor();
                                                                colorIndexTemp = colorIndex;
                                                            }
                                                            else
                                                            {
                                                                colorIndexTemp = (int)(ToolSet.Color.Rainbow);
                                                            }

                                                            shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                            new Vector2(40, 10), bulletSpeed / 2 * shotDirection, colorIndexTemp);
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                new Vector2(290, 10), bulletSpeed / 2 * shotDirection, colorIndexTemp);
                                                            ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                new Vector2(540, 10), bulletSpeed / 2 * shotDirection, colorIndexTemp);
                                                            ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                new Vector2(790, 10), bulletSpeed / 2 * shotDirection, colorIndexTemp);
                                                            ToolSet.bossBulletArray[bulletsToShoot[4]].Fire(
                                                                new Vector2(1040, 10), bulletSpeed / 2 * shotDirection, colorIndexTemp);
                                                            SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        }
                                                        break;
                                                    #endregion
                                                }
                                            } break;
                                            #endregion
                                            #region Masochistic

                                        // Masochistic fires all three cross arms, shotDirection
                                        // and 0.30 rad to either side, in rainbow.
                                        case ToolSet.Difficulty.MASOCHISTIC:
                                            {
                                                switch (patternIndex)
                                                {
                                                    #region PatternCross
                                                    case 0:
                                                        angleRotation = 0;
                                                        angleRotation = ((float)0.06 * shootIndex) - ((float)(Math.PI) / 2);
                                                        rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);
                                                        rotationMatrix1 = Matrix.CreateRotationZ(angleRotation - (float)0.30);
                                                        rotationMatrix2 = Matrix.CreateRotationZ(angleRotation + (float)0.30);

                                                        shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                        mvRight = new Vector2(rotationMatrix1.M12, rotationMatrix1.M11);
                                                        mvLeft = new Vector2(rotationMatrix2.M12, rotationMatrix2.M11);

                                                        ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                position + shotOffset, bulletSpeed * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                position + shotOffset, bulletSpeed * (mvRight), (int)(ToolSet.Color.Rainbow));
                                                        ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                position + shotOffset, bulletSpeed * (mvLeft), (int)(ToolSet.Color.Rainbow));
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;
                                                    #endregion
                                                    #region PatternCurtain
                                                    case 1:
                                                        rotationMatrix0 = Matrix.CreateRotationZ(0);
                                                        rotationMatrix = Matrix.CreateRotationZ(-(float)(Math.PI) / 2);

                                                        shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                        mvDirection = new Vector2(rotationMatrix.M12, rotationMatrix.M11);

                                                        // -20 per step moves each odd step's leftward row 20
                                                        // pixels lower than the last; rows here are 200
                                                        // pixels apart.
                                                        offset = -shootIndex * 20; //offset for every other shot

                                                        if (shootIndex % 2 == 0)
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                new Vector2(40, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                new Vector2(240, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                new Vector2(440, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                new Vector2(640, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[4]].Fire(
                                                                new Vector2(840, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[5]].Fire(
                                                                new Vector2(1040, 10), bulletSpeed / 2 * shotDirection, (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        else
                                                        {
                                                            ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                new Vector2(990, -340 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                new Vector2(990, -140 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                new Vector2(990, 60 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                new Vector2(990, 260 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[4]].Fire(
                                                                new Vector2(990, 460 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                            ToolSet.bossBulletArray[bulletsToShoot[5]].Fire(
                                                                new Vector2(990, 660 - offset), bulletSpeed / 2 * mvDirection, (int)(ToolSet.Color.Rainbow));
                                                        }
                                                        SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                        break;

                                                    #endregion
                                                    #region PatternWindows
                                                    case 2:
                                                        // Only the true case exists, so odd steps fire
                                                        // nothing; even steps send six rainbow bullets 175
                                                        // pixels apart with the 450-pixel left or right
                                                        // shift.
                                                        switch (shootIndex % 2 == 0)
                                                        {
                                                            case true:
                                                                offset = 0;

                                                                //left-right
                                                                if (shootIndex % 4 == 0)
                                                                {
                                                                    angleRotation = (float)(Math.PI) / 4;
                                                                    offset = -450;
                                                                }
                                                                else
                                                                {
                                                                    angleRotation = -(float)(Math.PI) / 4;
                                                                    offset = 450;
                                                                }
                                                                rotationMatrix0 = Matrix.CreateRotationZ(angleRotation);

                                                                shotDirection = new Vector2(rotationMatrix0.M12, rotationMatrix0.M11);
                                                                ToolSet.bossBulletArray[bulletsToShoot[0]].Fire(
                                                                new Vector2(40 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, (int)(ToolSet.Color.Rainbow));
                                                                ToolSet.bossBulletArray[bulletsToShoot[1]].Fire(
                                                                    new Vector2(215 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, (int)(ToolSet.Color.Rainbow));
                                                                ToolSet.bossBulletArray[bulletsToShoot[2]].Fire(
                                                                    new Vector2(390 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, (int)(ToolSet.Color.Rainbow));
                                                                ToolSet.bossBulletArray[bulletsToShoot[3]].Fire(
                                                                    new Vector2(565 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, (int)(ToolSet.Color.Rainbow));
                                                                ToolSet.bossBulletArray[bulletsToShoot[4]].Fire(
                                                                    new Vector2(740 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, (int)(ToolSet.Color.Rainbow));
                                                                ToolSet.bossBulletArray[bulletsToShoot[5]].Fire(
                                                                    new Vector2(915 + offset, 10), bulletSpeed / 2 * shotDirection, 666f, (int)(ToolSet.Color.Rainbow));
                                                                SoundManager.Play(ToolSet.SNDindex.ricochet);
                                                                break;
                                                        }
                                                        break;
                                                    #endregion
                                                }
                                            } break;
                                            #endregion
                                    }
                                } break;
                                #endregion
                        }
                        // Clearing canFire after every boss case means each raised step fires at
                        // most once, even when no pattern matched and nothing was fired.
                        canFire = false;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Advances the volley clock while behaviourIndex is 0 or 666, starts a volley once it
        /// passes shootDelay (choosing patternIndex and per-boss effects), then raises canFire at
        /// each shootFrequency step, and finally resets, handing over to the action phase in the
        /// settings listed at the end.
        /// </summary>
        private void ShootTimer(GameTime gameTime)
        {
            if (behaviourIndex == 0 || behaviourIndex == 666)
            {
                shootTimer += gameTime.ElapsedGameTime.Milliseconds;
            }

            // The start test and the step tests sit in separate branches, so the first step is
            // raised no earlier than the frame after the volley starts, and FireUpdate fires it
            // one frame later still.
            if (!isShooting)//clause if isShooting not active:
                {
                    if (shootTimer > shootDelay)
                    {
                        isShooting = true;
                        switch (bossType)
                        {
                            #region Wizardus
                            case ToolSet.BossType.Wizardus:
                                switch (ToolSet.DIFFICULTY)
                                {
                                    #region All difficulties
                                    case ToolSet.Difficulty.BEGINNER:
                                    case ToolSet.Difficulty.EASY:
                                    case ToolSet.Difficulty.NORMAL:
                                    case ToolSet.Difficulty.RIDICULOUS:
                                    case ToolSet.Difficulty.MASOCHISTIC:
                                        // Every difficulty draws a pattern from 0 to 2 here.
                                        patternIndex = ToolSet.rnd.Next(3); break;
                                    #endregion
                                    default: break;
                                }
                                ToolSet.ShakeScreen();
                                // The curtain, pattern 1, starts with a color change except on
                                // Masochistic, where every curtain bullet is rainbow.
                                if (ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC && patternIndex == 1)
                                {
                                    ChangeColor();
                                }
                                break;
                            #endregion
                            #region Monarchus
                            case ToolSet.BossType.Monarchus:
                                switch (ToolSet.DIFFICULTY)
                                {
                                    #region Beginner
                                    case ToolSet.Difficulty.BEGINNER:
                                        // Beginner Monarchus draws only patterns 0 and 1, matching
                                        // the two Beginner cases in FireUpdate.
                                        patternIndex = ToolSet.rnd.Next(2);
                                        break;
                                    #endregion
                                    #region Easy, Normal, Difficult, Masochistic
                                    case ToolSet.Difficulty.EASY:
                                    case ToolSet.Difficulty.NORMAL:
                                    case ToolSet.Difficulty.RIDICULOUS:
                                    case ToolSet.Difficulty.MASOCHISTIC:
                                        patternIndex = ToolSet.rnd.Next(3);
                                        break;
                                    #endregion
                                    default: break;
                                }
                                ToolSet.ShakeScreen();
                                // On Easy and above, pattern 0 flips moveDirectionToggle at steps
                                // divisible by 40, so clearing it here makes every pattern-0
                                // volley start with the same spin.
                                if (patternIndex == 0)
                                    moveDirectionToggle = false;
                                break;
                            #endregion
                            #region Cardinus
                            // Cardinus changes color and restarts its head animation at every
                            // volley. Beginner and Easy keep patternIndex as it is, which
                            // FireUpdate does not read for those difficulties.
                            case ToolSet.BossType.Cardinus:
                                ChangeColor();
                                headSprite[bossIndex].startPlaying();
                                ToolSet.ShakeScreen();
                                switch (ToolSet.DIFFICULTY)
                                {
                                    #region Normal, Difficult, Masochistic
                                    case ToolSet.Difficulty.NORMAL:
                                    case ToolSet.Difficulty.RIDICULOUS:
                                    case ToolSet.Difficulty.MASOCHISTIC:
                                        patternIndex = ToolSet.rnd.Next(2);
                                        break;
                                    #endregion
                                    default: break;
                                }
                                break;
                            #endregion
                            #region Tankus
                            case ToolSet.BossType.Tankus:
                                switch (ToolSet.DIFFICULTY)
                                {
                                    #region Beginner
                                    // Early Tankus always uses pattern 0, which FireUpdate reads
                                    // only on Easy; Beginner has its own single-shot branch.
                                    case ToolSet.Difficulty.BEGINNER:
                                        ChangeColor();
                                        patternIndex = 0;
                                        break;
                                    #endregion
                                    #region Easy
                                    case ToolSet.Difficulty.EASY:
                                        ChangeColor();
                                        patternIndex = 0;
                                        break;
                                    #endregion
                                    #region Normal
                                    case ToolSet.Difficulty.NORMAL:
                                        // Normal draws from patterns 0 to 2, the three cases of
                                        // the Easy and Normal branch in FireUpdate.
                                        patternIndex = ToolSet.rnd.Next(3);
                                        break;
                                    #endregion
                                    #region Hard and Masochistic
                                    case ToolSet.Difficulty.RIDICULOUS:
                                    case ToolSet.Difficulty.MASOCHISTIC:
                                        // rnd.Next(4) adds pattern 3, the Assault case that exists
                                        // only for these two difficulties.
                                        patternIndex = ToolSet.rnd.Next(4);
                                        break;
                                    #endregion
                                }
                                ToolSet.ShakeScreen();
                                headSprite[bossIndex].startPlaying();
                                break;
                                #endregion
                        }
                    }
                }
                else //clause if bool isShooting is active
                {
                    // While a Cardinus volley runs, its head, restarted when the volley began, is
                    // frozen on frame 2.
                    if (bossType == ToolSet.BossType.Cardinus)
                    {
                        if (headSprite[bossIndex].frameIndex == 2)
                        {
                            headSprite[bossIndex].isPlaying = false;
                        }
                    }

                    // Step test: with Cardinus on Normal (delay 4000, frequency 180), step 1 is
                    // raised once shootTimer passes 4000, step 2 past 4180, and so on. shootIndex
                    // is incremented before FireUpdate reads it, so the first pattern call sees 1.
                    if (shootTimer > shootDelay + (shootIndex * shootFrequency))
                    {
                        if (shootIndex < shootCount)
                        {
                            shootIndex++;
                            canFire = true;
                            switch (bossType)
                            {
                                case ToolSet.BossType.Cardinus:
                                    // Each Cardinus step queues a 28-pixel push to the right,
                                    // which the movement code in Update pays off.
                                    blastBackTarget += 28;

                                    // The color changes every 5 steps on Ridiculous and on
                                    // Masochistic outside pattern 1, and every 10 steps on the
                                    // other difficulties.
                                    if (ToolSet.DIFFICULTY == ToolSet.Difficulty.MASOCHISTIC
                                        ||
                                        ToolSet.DIFFICULTY == ToolSet.Difficulty.RIDICULOUS
                                        )
                                    {
                                        if (
                                            (ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC
                                            ||
                                            patternIndex != 1)
                                            &&
                                            shootIndex % 5 == 0)
                                        {
                                            ChangeColor();
                                        }
                                    }
                                    else if (shootIndex % 10 == 0)
                                    {
                                        ChangeColor();
                                    }
                                    break;
                            }
                        }
                        else //stop firing, reset
                        {
                            // Volley over: the counters and the timer restart from zero. For the
                            // difficulties listed below, behaviourIndex 1 then stops shootTimer
                            // and starts actionTimer; otherwise the next volley begins after
                            // another shootDelay.
                            shootIndex = 0;
                            shootTimer = 0;
                            isShooting = false;

                            switch (bossType)
                            {
                                case ToolSet.BossType.Cardinus:
                                    // Cardinus restarts its head animation as the volley ends.
                                    headSprite[bossIndex].startPlaying();
                                    switch (ToolSet.DIFFICULTY)
                                    {
                                        case ToolSet.Difficulty.NORMAL:
                                        case ToolSet.Difficulty.RIDICULOUS:
                                        case ToolSet.Difficulty.MASOCHISTIC:
                                            behaviourIndex = 1;
                                            break;
                                    }
                                    break;
                                case ToolSet.BossType.Monarchus:
                                    switch (ToolSet.DIFFICULTY)
                                    {
                                        case ToolSet.Difficulty.NORMAL:
                                            behaviourIndex = 1;
                                            break;
                                    }
                                    break;
                                case ToolSet.BossType.Tankus:
                                    switch (ToolSet.DIFFICULTY)
                                    {
                                        case ToolSet.Difficulty.NORMAL:
                                            behaviourIndex = 1;
                                            break;
                                    }
                                    break;
                                case ToolSet.BossType.Wizardus:
                                    switch (ToolSet.DIFFICULTY)
                                    {
                                        case ToolSet.Difficulty.NORMAL:
                                        case ToolSet.Difficulty.RIDICULOUS:
                                        case ToolSet.Difficulty.MASOCHISTIC:
                                            behaviourIndex = 1;
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Same scheme as ShootTimer for special attacks: actionTimer runs while behaviourIndex is
        /// 1 or 666, and after actionDelay it activates specialAttack every actionFrequency
        /// milliseconds, actionCount times, then resets and may hand back to the volley phase.
        /// </summary>
        private void ActionTimer(GameTime gameTime)
        {
            // When behaviourIndex stays 0 for a whole fight, as on Beginner and Easy for every
            // boss and on Ridiculous for Tankus, this timer never moves and no special attack
            // fires.
            if (behaviourIndex == 1 || behaviourIndex == 666)
            {
                actionTimer += gameTime.ElapsedGameTime.Milliseconds;
            }

            if (!isActing)
            {
                if (actionTimer > actionDelay)
                {
                    isActing = true;

                    switch (bossType)
                    {
                        // On entering an action phase, Monarchus changes color first and Cardinus
                        // shakes the screen.
                        case ToolSet.BossType.Monarchus: ChangeColor(); break;
                        case ToolSet.BossType.Cardinus: ToolSet.ShakeScreen(); break;
                    }
                }
            }
            // This step test sits outside the isActing branch but can only pass once actionTimer
            // exceeds actionDelay, so the first activation comes in the same frame the phase
            // starts. Tankus on Normal: one activation past 1000 ms, then a reset past 1000 + 1600
            // = 2600 ms.
            if (actionTimer > actionDelay + (actionIndex * actionFrequency))
            {
                if (actionIndex < actionCount)
                {
                    actionIndex++;
                    switch (bossType)
                    {
                        default: break;
                        case ToolSet.BossType.Monarchus:
                            // Monarchus activates with its body color; Cardinus always activates
                            // in rainbow and plays the shot sound.
                            specialAttack.Activate(colorIndex); break;
                        case ToolSet.BossType.Cardinus:
                            SoundManager.Play(ToolSet.SNDindex.ricochet);
                            specialAttack.Activate((int)(ToolSet.Color.Rainbow)); break;
                        case ToolSet.BossType.Wizardus:
                            // Wizardus alternates cycles through attackSwitch. When it is false,
                            // the cycle runs all actionCount activations, rainbow on Masochistic
                            // and otherwise a fresh color each time; when true, the first
                            // activation is rainbow and actionIndex jumps to actionCount, so that
                            // cycle has a single activation.
                            if (specialAttack.attackSwitch == false)
                            {
                                if (ToolSet.DIFFICULTY == ToolSet.Difficulty.MASOCHISTIC)
                                {
                                    specialAttack.Activate((int)(ToolSet.Color.Rainbow));
                                    SoundManager.Play(ToolSet.SNDindex.bossAction);
                                }
                                else
                                {
                                    ChangeColor();
                                    specialAttack.Activate(colorIndex);
                                }
                            }
                            else
                            {
                                actionIndex = actionCount;
                                specialAttack.Activate((int)(ToolSet.Color.Rainbow));
                            }
                            break;
                        case ToolSet.BossType.Tankus:
                            ChangeColor();
                            specialAttack.Activate(colorIndex);
                            break;
                    }
                }
                else //stop firing, reset
                {
                    // Cycle over: Monarchus and Tankus return to volleys only on Normal, while
                    // Wizardus and Cardinus do so on Normal, Ridiculous and Masochistic. A boss
                    // left at 666 keeps both timers running.
                    actionIndex = 0;
                    actionTimer = 0;
                    isActing = false;

                    switch (bossType)
                    {
                        default: break;
                        case ToolSet.BossType.Monarchus:
                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.NORMAL:
                                    behaviourIndex = 0;
                                    break;
                            }
                            break;
                        case ToolSet.BossType.Tankus:
                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.NORMAL:
                                    behaviourIndex = 0;
                                    break;
                            }
                            break;
                        case ToolSet.BossType.Wizardus:
                            // attackSwitch flips after every Wizardus cycle, so full cycles and
                            // single-activation cycles alternate.
                            if (specialAttack.attackSwitch == false)
                            {
                                specialAttack.attackSwitch = true;
                            }
                            else
                            {
                                specialAttack.attackSwitch = false;
                            }

                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.NORMAL:
                                case ToolSet.Difficulty.RIDICULOUS:
                                case ToolSet.Difficulty.MASOCHISTIC:
                                    behaviourIndex = 0;
                                    break;
                            }
                            break;
                        case ToolSet.BossType.Cardinus:
                            switch (ToolSet.DIFFICULTY)
                            {
                                case ToolSet.Difficulty.NORMAL:
                                case ToolSet.Difficulty.RIDICULOUS:
                                case ToolSet.Difficulty.MASOCHISTIC:
                                    behaviourIndex = 0;
                                    break;
                            }
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Responsible for the enemy to spray particles and shake when being killed,
        /// destroying it once the death delay has passed.
        /// </summary>
        private void Dying(GameTime gameTime)
        {
            // First call only: freeze every animation, remember where the boss stood, mark it as
            // dying, and reset the special attack.
            if (!isDying)
            {
                headSprite[bossIndex].isPlaying = false;
                bodySprite[bossIndex].isPlaying = false;
                if (hasExtraSprite)
                {
                    extraSprite[bossIndex - 1].isPlaying = false;
                }
                returnPosition = position;
                isDying = true;
                if (specialAttack != null)
                {
                    specialAttack.Reset();
                }
            }

            deathTimer += gameTime.ElapsedGameTime.Milliseconds;

            ToolSet.ShakeScreen();

            if (deathTimer / 16 % 2 == 0) // every other 16 ms frame
            {
                // deathTimer / 16 uses integer division, so 0 to 15 ms rests here, 16 to 31 ms
                // jitters, 32 to 47 ms rests again, and so on.
                position = returnPosition;
            }
            else
            {
                // rnd.Next(-5, 5) excludes 5, so each jitter frame adds -5 to 4 on each axis,
                // accumulating over the window until the next rest window snaps back.
                position.X += ToolSet.rnd.Next(-5, 5);
                position.Y += ToolSet.rnd.Next(-5, 5);
            }
            // These modulo tests depend on the exact millisecond totals: with 16 ms per frame
            // deathTimer runs 16, 32, 48, 64, 80 and so on, so the hit sound and the bursts below
            // both come on every fifth frame, at 80, 160 and so on.
            if (deathTimer % 10 == 0)
            {
                SoundManager.Play(ToolSet.SNDindex.hit);
            }
            
            //SMOKE EXPLOSION!

            #region Continuous Explosion
            if (deathTimer % 5 == 0)
            {
                // Bursts land at random points inside collisionBounds; rnd.Next excludes the right
                // and bottom edges.
                exPosition1.X = ToolSet.rnd.Next(collisionBounds.Left, collisionBounds.Right);
                exPosition1.Y = ToolSet.rnd.Next(collisionBounds.Top, collisionBounds.Bottom);
                exPosition2.X = ToolSet.rnd.Next(collisionBounds.Left, collisionBounds.Right);
                exPosition2.Y = ToolSet.rnd.Next(collisionBounds.Top, collisionBounds.Bottom);

                ToolSet.bossSmokeExplosion.AddParticles(exPosition1);
                ToolSet.bossPixelExplosion.AddParticles(exPosition2);
            }
            #endregion
            //TERMINATION

            if (deathTimer > ToolSet.deathDelay)
            {
                // Destroy(false) clears isActive, which stops Update and therefore stops further
                // Dying calls.
                Destroy(false);
            }
        }

        /// <summary>
        /// Starts the fight proper: after this, Update runs the volley and action timers and the
        /// special attack. Nothing here waits for the boss to reach its resting X.
        /// </summary>
        public void Begin()
        {
            SoundManager.Play(ToolSet.SNDindex.bossEncounter);
            ToolSet.ShakeScreen();
            SoundManager.Play(ToolSet.SNDindex.bossIntro);
            beenIntroduced = true;
        }

        /// <summary>
        /// Deactivates object and updates state
        /// </summary>
        /// <param name="resetting"></param>
        public void Destroy(bool resetting)
        {
            // The closing burst of five smoke and five pixel explosions, plus a shake, only
            // happens for a boss that is still active; resetting an inactive boss skips them.
            if (isActive == true)
            {
                for (int i = 0; i < 5; i++)
                {
                    exPosition1.X = ToolSet.rnd.Next(collisionBounds.Left, collisionBounds.Right);
                    exPosition1.Y = ToolSet.rnd.Next(collisionBounds.Top, collisionBounds.Bottom);
                    exPosition2.X = ToolSet.rnd.Next(collisionBounds.Left, collisionBounds.Right);
                    exPosition2.Y = ToolSet.rnd.Next(collisionBounds.Top, collisionBounds.Bottom);

                    ToolSet.bossSmokeExplosion.AddParticles(exPosition1);
                    ToolSet.bossPixelExplosion.AddParticles(exPosition2);
                }
                ToolSet.ShakeScreen();
            }
            // Both branches park the boss far off screen; Set moves it back to its spawn point for
            // the next release.
            position.X = 2000;
            position.Y = 2000;

            if (!resetting)
            {
                // Outside boss rush, a kill sets the experience and level parameters and adds a
                // fixed score bonus; in boss rush neither happens.
                if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH)
                {
                    ToolSet.PARAM_EXP = 1000;
                    ToolSet.PARAM_LEVEL = 3;
                }
                if (ToolSet.gameState != ToolSet.GameState.Paused)
                {
                    SoundManager.Play(ToolSet.SNDindex.bossIntro);
                }
                if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH)
                {
                    ToolSet.SCORE_ACTUAL += 15424731;
                }
                // The music index only advances if the music was playing. BGMINDEX rises while
                // below BGMCOUNT and wraps to 0 after reaching it, so with BGMCOUNT 3 it runs 0,
                // 1, 2, 3, 0.
                if (SoundManager.bgm.IsPaused == false)
                {
                    SoundManager.bgm.Pause();

                    if (ToolSet.BGMINDEX < ToolSet.BGMCOUNT)
                    {
                        ToolSet.BGMINDEX++;
                    }
                    else
                    {
                        ToolSet.BGMINDEX = 0;
                    }
                }

                isActive = false;

                // Every non-null bullet in the shared array is reset, not only the first
                // bulletCount that this boss used.
                if (ToolSet.bossBulletArray != null)
                {
                    foreach (BulletEnemy bullet in ToolSet.bossBulletArray)
                    {
                        if (bullet != null)
                        {
                            bullet.Reset();
                        }
                    }
                }

                canFire = false;
                
                // hasDied marks the finished kill. The special attack is deactivated and dropped,
                // so Initialize has to recreate it before this boss can be released again.
                hasDied = true;
                if(specialAttack != null)
                {
                    specialAttack.Deactivate();
                    specialAttack = null;
                }
            }
            //VERY IMPORTANT! resets the boss to a palpable one for a new run
            else
            {
                // The reset path leaves score, music and progression untouched and does not set
                // hasDied. It clears the release, introduction and arrival flags, so Set, Release
                // and Begin work again once Initialize has run.
                hasDied = false;
                isActive = false;
                canFire = false;
                beenReleased = false;
                beenIntroduced = false;
                beenHealthBar = false;

                if (ToolSet.bossBulletArray != null)
                {
                    foreach (BulletEnemy bullet in ToolSet.bossBulletArray)
                    {
                        if (bullet != null)
                        {
                            bullet.Reset();
                        }
                    }
                }
                if (specialAttack != null)
                {
                    specialAttack.Deactivate();
                    specialAttack = null;
                }
            }
        }

        /// <summary>
        /// Changes color of the boss randomly
        /// </summary>
        private void ChangeColor()
        {
            // Always plays the bossAction sound, even when called on every volley step. It then
            // rerolls within Blue to Green inclusive until the pick differs from the current
            // color, so the color always changes, which needs that range to hold at least two
            // values.
            SoundManager.Play(ToolSet.SNDindex.bossAction);

            int oldIndex = colorIndex;
            int tempIndex = colorIndex;

            while (tempIndex == oldIndex)
            {
                    tempIndex = ToolSet.rnd.Next((int)(ToolSet.Color.Blue), (int)(ToolSet.Color.Green)+1);
            }
            if (tempIndex != oldIndex)
            {
                colorIndex = tempIndex;
            }
        }

        /// <summary>
        /// Main pass: computes drawPosition with the screen shake and draws the parts not tied to
        /// the body color, then the rainbow bullets and a rainbow special attack. The per-color
        /// passes draw the rest.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (isActive == true)
            {
                drawPosition.X = (int)position.X + ToolSet.shakeVector.X;
                drawPosition.Y = (int)position.Y + ToolSet.shakeVector.Y;

                // Parts drawn here: Cardinus body; Monarchus extra sprite behind its body; Tankus
                // body, plus its head on Ridiculous and Masochistic; Wizardus body and head, plus
                // its extra sprite on Masochistic. The remaining parts are drawn by the color pass
                // matching colorIndex.
                switch (bossType)
                {
                    case ToolSet.BossType.Cardinus:
                        bodySprite[bossIndex].Draw(drawPosition, spriteBatch);
                        break;
                    case ToolSet.BossType.Monarchus:
                        if (hasExtraSprite == true)
                        {
                            extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                        }
                        bodySprite[bossIndex].Draw(drawPosition, spriteBatch);
                        break;
                    case ToolSet.BossType.Tankus:
                        bodySprite[bossIndex].Draw(drawPosition, spriteBatch);
                        if (ToolSet.DIFFICULTY == ToolSet.Difficulty.RIDICULOUS || ToolSet.DIFFICULTY == ToolSet.Difficulty.MASOCHISTIC)
                        {
                            headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                        }
                        break;
                    case ToolSet.BossType.Wizardus:
                        bodySprite[bossIndex].Draw(drawPosition, spriteBatch);
                        headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                        if (ToolSet.DIFFICULTY == ToolSet.Difficulty.MASOCHISTIC)
                        {
                            extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                        }
                        break;
                }


                // The bullet loop indexes the shared array directly, so it needs bulletCount
                // entries, all non-null.
                for (int i = 0; i < bulletCount; i++)
                {
                    if (ToolSet.bossBulletArray[i].isActive == true && ToolSet.bossBulletArray[i].colorIndex == (int)ToolSet.Color.Rainbow)
                    {
                        ToolSet.bossBulletArray[i].Draw(spriteBatch);
                    }
                }

                if(specialAttack != null && specialAttack.colorIndex == (int)ToolSet.Color.Rainbow)
                {
                    specialAttack.Draw(spriteBatch);
                }
            }
        }
        /// <summary>
        /// Blue pass: when the body is blue, it draws the color-dependent parts (Cardinus and
        /// Monarchus heads, the Tankus head on the lower difficulties and its extra sprite, the
        /// Wizardus extra except on Masochistic), then any blue bullets and a blue special attack
        /// whatever the body color.
        /// </summary>
        public void DrawBlue(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (isActive == true)
            {
                if (colorIndex == (int)ToolSet.Color.Blue)
                {
                    switch (bossType)
                    {
                        case ToolSet.BossType.Cardinus:
                        case ToolSet.BossType.Monarchus:
                            headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                            break;
                        case ToolSet.BossType.Tankus:
                            if (ToolSet.DIFFICULTY != ToolSet.Difficulty.RIDICULOUS &&
                                ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                            {
                                headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                            }
                            if (hasExtraSprite == true)
                            {
                                extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                            }
                            break;
                        case ToolSet.BossType.Wizardus:
                            if (hasExtraSprite == true && ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                            {
                                extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                            }
                            break;
                    }
                }
                for (int i = 0; i < bulletCount; i++)
                {
                    if (ToolSet.bossBulletArray[i].isActive == true && ToolSet.bossBulletArray[i].colorIndex == (int)ToolSet.Color.Blue)
                    {
                        ToolSet.bossBulletArray[i].Draw(spriteBatch);
                    }
                }

                if (specialAttack != null && specialAttack.colorIndex == (int)ToolSet.Color.Blue)
                {
                    specialAttack.Draw(spriteBatch);
                }
            }
        }
        /// <summary>
        /// Same as DrawBlue for yellow. The four passes have to stay in step, since a part missing
        /// from one of them would vanish only while the body has that color.
        /// </summary>
        public void DrawYellow(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (isActive == true)
            {
                if (colorIndex == (int)ToolSet.Color.Yellow)
                {
                    switch (bossType)
                    {
                        case ToolSet.BossType.Cardinus:
                        case ToolSet.BossType.Monarchus:
                            headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                            break;
                        case ToolSet.BossType.Tankus:
                            if (ToolSet.DIFFICULTY != ToolSet.Difficulty.RIDICULOUS &&
                                ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                            {
                                headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                            }
                            if (hasExtraSprite == true)
                            {
                                extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                            }
                            break;
                        case ToolSet.BossType.Wizardus:
                            if (hasExtraSprite == true && ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                            {
                                extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                            }
                            break;
                    }
                }
                for (int i = 0; i < bulletCount; i++)
                {
                    if (ToolSet.bossBulletArray[i].isActive == true && ToolSet.bossBulletArray[i].colorIndex == (int)ToolSet.Color.Yellow)
                    {
                        ToolSet.bossBulletArray[i].Draw(spriteBatch);
                    }
                }

                if (specialAttack != null && specialAttack.colorIndex == (int)ToolSet.Color.Yellow)
                {
                    specialAttack.Draw(spriteBatch);
                }
            }
        }
        /// <summary>
        /// Red pass. Each color-dependent part is drawn only by the pass matching colorIndex, so a
        /// colorIndex matching none of the four passes would leave the head and extra parts
        /// undrawn.
        /// </summary>
        public void DrawRed(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (isActive == true)
            {
                if (colorIndex == (int)ToolSet.Color.Red)
                {
                    switch (bossType)
                    {
                        case ToolSet.BossType.Cardinus:
                        case ToolSet.BossType.Monarchus:
                            headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                            break;
                        case ToolSet.BossType.Tankus:
                            if (ToolSet.DIFFICULTY != ToolSet.Difficulty.RIDICULOUS &&
                                ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                            {
                                headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                            }
                            if (hasExtraSprite == true)
                            {
                                extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                            }
                            break;
                        case ToolSet.BossType.Wizardus:
                            if (hasExtraSprite == true && ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                            {
                                extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                            }
                            break;
                    }
                }
                for (int i = 0; i < bulletCount; i++)
                {
                    if (ToolSet.bossBulletArray[i].isActive == true && ToolSet.bossBulletArray[i].colorIndex == (int)ToolSet.Color.Red)
                    {
                        ToolSet.bossBulletArray[i].Draw(spriteBatch);
                    }
                }

                if (specialAttack != null && specialAttack.colorIndex == (int)ToolSet.Color.Red)
                {
                    specialAttack.Draw(spriteBatch);
                }
            }
        }
        /// <summary>
        /// Green pass. Bullets and the special attack carry their own colorIndex, so the pass of
        /// their color draws them even when the boss body has another color.
        /// </summary>
        public void DrawGreen(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (isActive == true)
            {
                if (colorIndex == (int)ToolSet.Color.Green)
                {
                    switch (bossType)
                    {
                        case ToolSet.BossType.Cardinus:
                        case ToolSet.BossType.Monarchus:
                            headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                            break;
                        case ToolSet.BossType.Tankus:
                            if (ToolSet.DIFFICULTY != ToolSet.Difficulty.RIDICULOUS &&
                                ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                            {
                                headSprite[bossIndex].Draw(drawPosition + headOffset, spriteBatch);
                            }
                            if (hasExtraSprite == true)
                            {
                                extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                            }
                            break;
                        case ToolSet.BossType.Wizardus:
                            if (hasExtraSprite == true && ToolSet.DIFFICULTY != ToolSet.Difficulty.MASOCHISTIC)
                            {
                                extraSprite[bossIndex - 1].Draw(drawPosition + extraOffset, spriteBatch);
                            }
                            break;
                    }
                }
                for (int i = 0; i < bulletCount; i++)
                {
                    if (ToolSet.bossBulletArray[i].isActive == true && ToolSet.bossBulletArray[i].colorIndex == (int)ToolSet.Color.Green)
                    {
                        ToolSet.bossBulletArray[i].Draw(spriteBatch);
                    }
                }

                if (specialAttack != null && specialAttack.colorIndex == (int)ToolSet.Color.Green)
                {
                    specialAttack.Draw(spriteBatch);
                }
            }
        }
    }
}
