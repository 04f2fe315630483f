/*
 * Static hub holding the game's tunable constants, enums and run-wide state (mode, difficulty,
 * score, lives, experience, timers). It also holds shared textures, fonts, particle systems and
 * boss bullet pools, which other classes such as Bullet and SoundManager read and write directly.
 * Load must run after titleSafeArea is set and before anything uses the pools, textures or timer
 * strings. It derives HUD positions from titleSafeArea, loads content through drawManager and
 * allocates every pooled object. The score, timer and penalty setters keep display strings in step
 * with their numbers, and the timer ones edit preallocated StringBuilders in place.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

using Rainbow_Runner;

namespace Rainbow_Runner
{
    /// <summary>
    /// Static Data Repository.
    /// Loads Data when game starts, useable with access to drawManager
    /// 
    /// NOTE: ALSO CONTAINS MANY GLOBAL CONSTANT AND SETTINGS
    /// </summary>
    static class ToolSet
    {
        //-- Global Constants Below --
        public static int BLOCKSIZE = 8;
        public static bool DataLoaded = false;
        public static GamePadState gps, pgps;
        public static int IN1, IN2, IN3;
        /// <summary>
        /// Load builds pixelDustCount PixelDust systems, each sized by pixelDustPer, and splits
        /// them into three type groups.
        /// </summary>
        public static int pixelDustCount = 25;
        public static int pixelDustPer = 10;
        public static bool particleTexturesSet = false;

        public static int LevelBlockCount, ParticleEmitterCount;

        /// <summary>
        /// One shared Random for the whole game; RandomBetween draws from it.
        /// </summary>
        public static Random rnd = new Random();

        public static SmokeExplosion playerCollisionParticles;
        public static SmokeExplosion bossSmokeExplosion;
        public static PixelExplosion2 bossPixelExplosion;
        public static PixelExplosion3 menuPixelExplosion;
        public static PixelDust[] pixelDust;
        public static int enemyExplosionIndex = 0, enemySmokeIndex = 0;

        /// <summary>
        /// Fixed capacity of 250; Load does not fill it.
        /// </summary>
        public static ParticleSystem[] ParticleEmitterArray = new ParticleSystem[250];
        /// <summary>
        /// Boss shot pools pair by index with the trail arrays below. Load fills bossBulletArray[i]
        /// and bossBulletTrailArray[i] in one loop, so each shot array and its trail array must
        /// keep equal lengths (60 and 56).
        /// </summary>
        public static BulletEnemy[] bossBulletArray = new BulletEnemy[60];
        public static BulletEnemy[] bossBulletSpecialArray = new BulletEnemy[56];
        public static BulletTrail[] bossBulletTrailArray = new BulletTrail[60];
        public static BulletTrail[] bossBulletTrailSpecialArray = new BulletTrail[56];
        /// <summary>
        /// Load fills all four slots of this array and of enemySmokeArray.
        /// </summary>
        public static PixelExplosion[] enemyExplosionArray = new PixelExplosion[4];
        public static SmokeTrail[] enemySmokeArray = new SmokeTrail[4];

        public static SignedInGamer gamer;

        /// <summary>
        /// Added to draw positions, as in Bullet.Draw, to offset sprites while shaking.
        /// </summary>
        public static Vector2 shakeVector;
        public static int shakePower = 0, shakeTimer = 0;
        public static float vibrationPower = 0;
        /// <summary>
        /// Each Bullet hit adds 4 to this; ShakeScreen and VibrationDemo set it to 512.
        /// </summary>
        public static int vibrationTimer = 0;

        /// <summary>
        /// Parking spot for inactive pooled objects; Bullet moves there on creation, on hits and on
        /// leaving the view.
        /// </summary>
        public static Vector2 holdPosition = new Vector2(2000, 2000);
        public static int pixelSize = 5;
        public static int defaultFrameSpeed = 64;
        public static int colorTransitionTime = 8;
        public static int deathDelay = 3600;
        public static int healthGrowthRate = 2;

        // Borders / Settings
        public static Point displayResolution = new Point(1280, 720);
        /// <summary>
        /// Three entries, filled in Load from pixelTexture0 to pixelTexture2.
        /// </summary>
        public static Texture2D[] pixelTexture = new Texture2D[3];
        public static Texture2D pixelTextureWhite;
        /// <summary>
        /// Must be set before Load, which derives every HUD position from it.
        /// </summary>
        public static Rectangle titleSafeArea;
        public static SpriteFont spriteFontSmall;
        public static SpriteFont spriteFontSmall2;

        //-- Global Enums --
        public enum GameState { Title, Paused, Running, HighScore }; //used in GameplayScreen
        public enum GameType { ARCADE, ENDLESS, WALLRUN, BOSSRUSH };
        public enum Difficulty { BEGINNER, EASY, NORMAL, RIDICULOUS, MASOCHISTIC };

        public enum BossType { Cardinus, Monarchus, Tankus, Wizardus }
        public enum EnemyType { Text, Wall, Cat, Bird, UFO, Rocket, Cart };
        /// <summary>
        /// Inside ToolSet this enum hides Microsoft.Xna.Framework.Color, so code here that needs
        /// the XNA struct has to qualify it; Rainbow has the value 666.
        /// </summary>
        public enum Color { White = 0, Blue = 1, Yellow = 2, Red = 3, Green = 4, Rainbow = 666 };
        /// <summary>
        /// Pass these as ints to SoundManager.Play: ENTER plays confirm, SELECT plays select, and
        /// BACK plays cancel.
        /// </summary>
        public enum SoundEffect { ENTER = 0, SELECT = 1, BACK = 5 }; // indexes into SoundManager's soundNames
        /// <summary>
        /// Same indexing: bossIntro 2 plays the first explosion, ricochet 4 the gun, hit 9 the hit,
        /// bossAction 10 the laser, and bossEncounter 11 the smashed glass.
        /// </summary>
        public static class SNDindex { public const int bossIntro = 2, ricochet = 4, hit = 9, bossAction = 10, bossEncounter = 11; }

        //-- Static Variables --
        public static GameState gameState = GameState.Title; //used in GameplayScreen
        /// <summary>
        /// Bullet reads this to withhold experience and boss-hit score in BOSSRUSH.
        /// </summary>
        public static GameType GAMETYPE = GameType.ARCADE;
        /// <summary>
        /// BEGINNER and EASY get the larger experience gain in Bullet.
        /// </summary>
        public static Difficulty DIFFICULTY = Difficulty.NORMAL;

        public static int STAGENUMBER = 0;
        /// <summary>
        /// SoundManager.Update pushes both volumes into its audio categories.
        /// </summary>
        public static float musicVolume = 0.75f;
        public static float effectsVolume = 0.75f;
        public static Level LEVEL;
        /// <summary>
        /// Spans x 80 to 1200 and the full 720 height, leaving 80 pixels on each side of the 1280
        /// width.
        /// </summary>
        public static Rectangle screenBoundaries = new Rectangle(80, 0, 1120, 720);
        public static bool SkullWallActive = false;
        public static Vector2 SkullWallStart, SkullWallEnd;
        public static float SkullWallTransparency;
        public static bool SkullWallDamaging, SkullWallFlashing;
        public static int FloorPoint = 524;
        public static int respawnDelay = 1000;
        public static int invulnerabilityTime = 192;
        /// <summary>
        /// Bullet adds boss-hit points here; being unsigned, it cannot go negative.
        /// </summary>
        public static ulong SCORE_ACTUAL = 0;
        /// <summary>
        /// SCORE_DISPLAY is the single backing value for both SCORE_DISPLAYER and TIME_DISPLAYER,
        /// so setting one changes what the other returns; SCORE_PENALTY backs PENALTY_DISPLAYER.
        /// </summary>
        static ulong SCORE_DISPLAY = 0, SCORE_PENALTY = 0;
        public static string SCORE_DISPLAYSTR;
        /// <summary>
        /// Created in Load; TIME_DISPLAYER and PENALTY_DISPLAYER rewrite these builders in place
        /// rather than replacing them.
        /// </summary>
        public static StringBuilder TIMER_STRING;
        public static StringBuilder PENALTY_STRING;
        public static bool GAMEOVER = false, GAMEBEATEN = false;

        public static PlayerIndex controllerIndex;

        /// <summary>
        /// Bullet parks any active shot whose position leaves this rectangle.
        /// </summary>
        public static Rectangle viewBounds;

        public static ulong LIFEUPTHRESHOLD = 6000000;

        public static int PARAM_MAXLIVES = 7;
        
        public static bool SHOWTUTORIAL = false;
        public static int TUTORIALINDEX = 0;

        public static Vector2 scorePosition, scoreAddPosition,
            healthBoxPosition, healthTextPosition, healthBarPosition,
            expBoxPosition, expBarPosition, expCounterPosition, lifeDisplayPosition, levelUpTextPosition;

        public static Texture2D healthBarTexture;
        public static Texture2D healthBoxTexture;

        public static Vector3 colorBlue = new Vector3(-0.4f, 0.08f, 0.55f),
                              colorYellow = new Vector3(0.6f, 0.15f, -0.4f),
                              colorRed = new Vector3(0.4f, -0.4f, -0.3f),
                              colorGreen = new Vector3(-0.4f, 0.2f, -0.3f),
                              colorWhite = new Vector3(0, 0, 0);

        public static Vector2 healthBoxDimensions = new Vector2(350, 20);
        public static Vector2 expBoxDimensions = new Vector2(355, 20);
        public static Vector2 expCounterDimensions = new Vector2(116, 5);
        public static Vector2 lifeBoxDimensions = new Vector2(15, 30);

        /// <summary>
        /// Bullet hits keep PARAM_EXP at or below 1000 and scale boss-hit score by PARAM_LEVEL + 1.
        /// </summary>
        public static int PARAM_LIVES, PARAM_LEVEL, PARAM_EXP;
        public static bool ShowLevelUp = false, ShowLevelDown = false, ShowLifeUp = false;
        public static float ShowLevelTimer = 0;

        //textures
        public static Texture2D damageBoundsTexture, collisionBoundsTexture;

        public static Texture2D shotTexture_Orb, particleTexture_Orb_1, particleTexture_Orb_2, particleTexture_Pixel, particleTexture_Pointer, particleTexture_Smoke, particleTexture_SmokeLarge, particleTexture_Orb_B, particleTexture_Orb_Y, particleTexture_Orb_R, particleTexture_Orb_G;


        public static int OPTION_CONTROLTYPE = 1;
        public static bool OPTION_SOUTHPAW = false;
        public static bool OPTION_VIBRATION = true;
        public static bool OPTION_SHAKING = true;

        //bgm
        static int bgmIndex = 0;
        /// <summary>
        /// Kept in step with BGMINDEX by its setter.
        /// </summary>
        public static string BGMSTRING = "rainbow runner";
        public static int BGMCOUNT = 5;
        /// <summary>
        /// The setter stores any value, but only 0–5 have labels; any other value keeps the
        /// previous BGMSTRING, so setting 7 after 2 still shows black sea. Labels follow the order
        /// of SoundManager's bgmNames.
        /// </summary>
        public static int BGMINDEX
        {
            get { return bgmIndex; }
            set
            {
                bgmIndex = value;
                switch (value)
                {
                    case 0:
                        BGMSTRING = "rainbow runner";
                        break;
                    case 1:
                        BGMSTRING = "shrouded in red";
                        break;
                    case 2:
                        BGMSTRING = "black sea";
                        break;
                    case 3:
                        BGMSTRING = "blue steel";
                        break;
                    case 4:
                        BGMSTRING = "white skies";
                        break;
                    case 5:
                        BGMSTRING = "aurum inc.";
                        break;
                    default:
                        break;
                }
            }
        }

        //--static functions--
        public static void ShakeScreen()
        {
            // Starts both effects at once; ShakeScreenDemo and VibrationDemo each start one of
            // them with the same values.
            shakeTimer = 512;
            shakePower = 10;
            vibrationTimer = 512;
            vibrationPower = 0.8f;
        }

        public static void ShakeScreenDemo()
        {//used in demo
            shakeTimer = 512;
            shakePower = 10;
        }
        public static void VibrationDemo()
        {
            vibrationTimer = 512;
            vibrationPower = 0.8f;
        }

        public static ulong SCORE_DISPLAYER
        {
            get { return SCORE_DISPLAY; }
            // SCORE_DISPLAYSTR is rebuilt only on assignment, so readers get the cached string.
            set { SCORE_DISPLAY = value; SCORE_DISPLAYSTR = SCORE_DISPLAY.ToString(); }
        }

        /// <summary>
        /// Hard Timer Display Setter:
        /// Sets total time format (32 => 0:32, 100 => 1:40)
        /// </summary>
        public static ulong TIME_DISPLAYER
        {
            // Returns SCORE_DISPLAY, the same value SCORE_DISPLAYER returns.
            get { return SCORE_DISPLAY; }
            set
            {
                SCORE_DISPLAY = value;
                int sec = 0, min = 0, hrs = 0;
                // Splits whole seconds: 3700 gives hrs 1, min 61 - 60 = 1 and sec 3700 - 3600 - 60
                // = 40. Above 99 hours the display clamps to 99:59:59.
                hrs = (int)Math.Floor(SCORE_DISPLAY / 3600.0);
                min = (int)Math.Floor(SCORE_DISPLAY / 60.0) - (60 * hrs);
                sec = (int)Math.Floor(SCORE_DISPLAY / 1.0) - (3600 * hrs) - (60 * min);

                if (hrs > 99)
                {
                    hrs = 99;
                    min = 59;
                    sec = 59;
                }
                // The edits below assume the layout Load creates: seconds in the last two
                // characters, minutes just before the colon, and, once hours are shown, a
                // three-character hour prefix. From " 0:00", the value 100 gives " 1:40", and 3700
                // then gives " 1:01:40".
                int tempLength = TIMER_STRING.Length;

                TIMER_STRING.Remove(tempLength - 2, 2); // removes two characters
                if (sec < 10)
                { // adds a zero in front of single-digit seconds
                    TIMER_STRING.Insert(tempLength - 2, "0");
                    TIMER_STRING.Insert(tempLength - 1, sec.ToString());
                }
                else
                {
                    TIMER_STRING.Insert(tempLength - 2, sec.ToString());
                }

                // Minutes fill two characters, with a leading zero when hours are shown and a
                // leading space otherwise.
                TIMER_STRING.Remove(tempLength - 5, 2);
                if (min < 10)
                {
                    if (hrs > 0)
                    { TIMER_STRING.Insert(tempLength - 5, "0"); }
                    else
                    { TIMER_STRING.Insert(tempLength - 5, " "); }
                    TIMER_STRING.Insert(tempLength - 4, min.ToString());
                }
                else
                {
                    TIMER_STRING.Insert(tempLength - 5, min.ToString());
                }

                // Drops the previous hour prefix so it can be rebuilt; at length 5 there is none
                // yet.
                if (tempLength > 5)
                { TIMER_STRING.Remove(tempLength - 8, 3); }

                // A single-digit hour is padded with a space, so the string grows to eight
                // characters, as in " 1:01:40".
                if (hrs > 0)
                {
                    if (hrs < 10)
                    {
                        TIMER_STRING.Insert(0, " ");
                        TIMER_STRING.Insert(1, hrs.ToString());
                    }
                    else
                    {
                        TIMER_STRING.Insert(0, hrs.ToString());
                    }
                    TIMER_STRING.Insert(2, ":");
                }

            }
        }

        public static ulong PENALTY_DISPLAYER
        {
            get { return SCORE_PENALTY; }
            set
            {
                SCORE_PENALTY = value;
                int sec = 0, min = 0, hrs = 0;
                // Same split and 99-hour clamp as TIME_DISPLAYER, applied to SCORE_PENALTY.
                hrs = (int)Math.Floor(SCORE_PENALTY / 3600.0);
                min = (int)Math.Floor(SCORE_PENALTY / 60.0) - (60 * hrs);
                sec = (int)Math.Floor(SCORE_PENALTY / 1.0) - (3600 * hrs) - (60 * min);
                if (hrs > 99)
                {
                    hrs = 99;
                    min = 59;
                    sec = 59;
                }
                // Same in-place edits, shifted by the leading "+", which stays at index 0: the
                // hour-prefix check uses length 6 and hours are inserted from index 1. From "+
                // 0:00", the value 100 gives "+ 1:40", and 3700 then gives "+ 1:01:40", nine
                // characters.
                int tempLength = PENALTY_STRING.Length;

                PENALTY_STRING.Remove(tempLength - 2, 2); // removes two characters
                if (sec < 10)
                { // adds a zero in front of single-digit seconds
                    PENALTY_STRING.Insert(tempLength - 2, "0");
                    PENALTY_STRING.Insert(tempLength - 1, sec.ToString());
                }
                else
                {
                    PENALTY_STRING.Insert(tempLength - 2, sec.ToString());
                }

                PENALTY_STRING.Remove(tempLength - 5, 2);
                if (min < 10)
                {
                    if (hrs > 0)
                    { PENALTY_STRING.Insert(tempLength - 5, "0"); }
                    else
                    { PENALTY_STRING.Insert(tempLength - 5, " "); }
                    PENALTY_STRING.Insert(tempLength - 4, min.ToString());
                }
                else
                {
                    PENALTY_STRING.Insert(tempLength - 5, min.ToString());
                }

                if (tempLength > 6)
                { PENALTY_STRING.Remove(tempLength - 8, 3); }

                if (hrs > 0)
                {
                    if (hrs < 10)
                    {
                        PENALTY_STRING.Insert(1, " ");
                        PENALTY_STRING.Insert(2, hrs.ToString());
                    }
                    else
                    {
                        PENALTY_STRING.Insert(1, hrs.ToString());
                    }
                    PENALTY_STRING.Insert(3, ":");
                }
            }
        }

        #region Load Method
        /// <summary>
        /// Creates new objects for every pool and replaces both timer strings, so a second call
        /// discards the previous ones.
        /// </summary>
        public static void Load(DrawManager drawManager, Microsoft.Xna.Framework.Game game)
        {
            TIMER_STRING = new StringBuilder(" 0:00", 8); // a low length means less space to eat up / at most " 99:59" (6 + 2)
            PENALTY_STRING = new StringBuilder("+ 0:00", 9); // a low length means less space to eat up
            SCORE_DISPLAYSTR = "0";

            // Positions are offsets from titleSafeArea: with Left 64 and Top 36, scorePosition is
            // (100, 56).
            scorePosition = new Vector2(titleSafeArea.Left + 36, titleSafeArea.Top + 20);
            scoreAddPosition = new Vector2(titleSafeArea.Left + 72, titleSafeArea.Top + 60);

            // The health box and bar share one point; the health text sits 20 pixels right of it
            // and 10 above.
            healthBoxPosition = new Vector2(titleSafeArea.Right - 404, titleSafeArea.Bottom - 66);
            healthTextPosition = new Vector2(titleSafeArea.Right - 384, titleSafeArea.Bottom - 76);
            healthBarPosition = new Vector2(titleSafeArea.Right - 404, titleSafeArea.Bottom - 66);

            expBoxPosition = new Vector2(titleSafeArea.Left + 34, titleSafeArea.Top + 58);
            expBarPosition = new Vector2(titleSafeArea.Left + 34, titleSafeArea.Top + 60);
            expCounterPosition = new Vector2(titleSafeArea.Left + 34, titleSafeArea.Top + 80);
            lifeDisplayPosition = new Vector2(titleSafeArea.Left + 392, titleSafeArea.Top + 57);
            levelUpTextPosition = new Vector2(titleSafeArea.Left + 34, titleSafeArea.Top + 90);

            // Content is loaded through drawManager.Game, while the particle systems below are
            // built from the game argument.
            spriteFontSmall = drawManager.Game.Content.Load<SpriteFont>(@"Fonts\pixelfont");
            spriteFontSmall2 = drawManager.Game.Content.Load<SpriteFont>(@"Fonts\pixelfont3");

            pixelTexture[0] = drawManager.Game.Content.Load<Texture2D>(@"Textures\effect\pixelTexture0");
            pixelTexture[1] = drawManager.Game.Content.Load<Texture2D>(@"Textures\effect\pixelTexture1");
            pixelTexture[2] = drawManager.Game.Content.Load<Texture2D>(@"Textures\effect\pixelTexture2");
            pixelTextureWhite = drawManager.Game.Content.Load<Texture2D>(@"Textures\effect\pixelTextureW");

            shotTexture_Orb = drawManager.Game.Content.Load<Texture2D>(@"Textures\shots\shot_orb_0");

            healthBarTexture = drawManager.Game.Content.Load<Texture2D>(@"Textures\effect\healthBar");
            healthBoxTexture = drawManager.Game.Content.Load<Texture2D>(@"Textures\effect\healthBox");

            damageBoundsTexture = drawManager.Game.Content.Load<Texture2D>(@"Textures\effect\test_blue");
            collisionBoundsTexture = drawManager.Game.Content.Load<Texture2D>(@"Textures\effect\test_red");

            //-- explosion effects --
            bossSmokeExplosion = new SmokeExplosion(game, 15);
            bossPixelExplosion = new PixelExplosion2(game, 15);
            menuPixelExplosion = new PixelExplosion3(game, 30);
            //player collision
            playerCollisionParticles = new SmokeExplosion(game, 3);

            // Integer thirds of 25: indices 0–7 get type 0, 8–15 type 1 and 16–24 type 2, so the
            // last group takes the remainder.
            pixelDust = new PixelDust[pixelDustCount];
            //set type
            for (int i = 0; i < pixelDustCount / 3; i++)
            {
                pixelDust[i] = new PixelDust(game, pixelDustPer, 0);
            }
            for (int i = pixelDustCount / 3; i < 2 * pixelDustCount / 3; i++)
            {
                pixelDust[i] = new PixelDust(game, pixelDustPer, 1);
            }
            for (int i = 2 * pixelDustCount / 3; i < pixelDustCount; i++)
            {
                pixelDust[i] = new PixelDust(game, pixelDustPer, 2);
            }

            //enemy Pixel Explosion
            for (int i = 0; i < enemyExplosionArray.Length; i++)
            {
                // Fifty particles each; the count of four comes from the array length.
                enemyExplosionArray[i] = new PixelExplosion(game, 50);
            }

            //enemy Smoke Explosion
            for (int i = 0; i < enemySmokeArray.Length; i++)
            {
                enemySmokeArray[i] = new SmokeTrail(game, 15);
            }

            //bullets
            for (int i = 0; i < bossBulletArray.Length; i++)
            {
                // Each boss shot gets its own trail of 20 particles, created alongside it.
                bossBulletArray[i] = new BulletEnemy();
                bossBulletTrailArray[i] = new BulletTrail(game, 20);
            }

            for (int i = 0; i < bossBulletSpecialArray.Length; i++)
            {
                bossBulletSpecialArray[i] = new BulletEnemy();
                bossBulletTrailSpecialArray[i] = new BulletTrail(game, 20);
            }
        }
        #endregion


        //returns a value from the min to the max using floats. Uses RDM class object
        public static float RandomBetween(float min, float max)
        {
            // NextDouble is in [0, 1), so results fall in [min, max): RandomBetween(2, 6) with a
            // draw of 0.25 returns 3. If min exceeds max, the same formula returns values in (max,
            // min].
            return min + (float)rnd.NextDouble() * (max - min);
        }
    }
}
