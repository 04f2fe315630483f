/*
 * Holds the saved high-score tables and option settings. The count constructor fills every table
 * with default entries, while default(HighScoreData) leaves all the arrays null.
 */
namespace Rainbow_Runner
{
    // Struct to hold core data that is to be saved on an Storage Device. We will use this to 
    // store data about high score.
    public struct HighScoreData
    {
        public string[][] initials_Arcade;
        public string[][] initials_Endless;
        public string[][] initials_WallRun;
        public string[][] initials_BossRush;

        public ulong[][] score_Arcade;
        public ulong[][] score_Endless;
        public ulong[][] score_WallRun;
        public ulong[][] score_BossRush;

        /// <summary>
        /// Entries per table. Each mode has five tables, indexed 0 to 4, and each table is count
        /// entries long.
        /// </summary>
        public int count;

        public float MUSICVOLUME;
        public float EFFECTSVOLUME;

        public int OPTION_CONTROLTYPE;
        public bool OPTION_SOUTHPAW;

        public bool OPTION_SHAKING;
        public bool OPTION_VIBRATION;


        public HighScoreData(int count)
        {
            this.count = count;

            MUSICVOLUME = 1.0f;
            EFFECTSVOLUME = 1.0f;

            OPTION_CONTROLTYPE = 1;
            OPTION_SOUTHPAW = false;
            OPTION_VIBRATION = true;
            OPTION_SHAKING = true;

            initials_Arcade = new string[5][];
            initials_Endless = new string[5][];
            initials_WallRun = new string[5][];
            initials_BossRush = new string[5][];

            score_Arcade = new ulong[5][];
            score_Endless = new ulong[5][];
            score_WallRun = new ulong[5][];
            score_BossRush = new ulong[5][];

            // The jagged arrays allocate each of the five rows separately, so every row of every
            // mode ends up exactly count long.
            for (int z = 0; z <= 4; z++)
            {
                initials_Arcade[z] = new string[count];
                initials_Endless[z] = new string[count];
                initials_WallRun[z] = new string[count];
                initials_BossRush[z] = new string[count];

                score_Arcade[z] = new ulong[count];
                score_Endless[z] = new ulong[count];
                score_WallRun[z] = new ulong[count];
                score_BossRush[z] = new ulong[count];
            }

            for (int i = 0; i < count; i++)
            {
                for (int z = 0; z <= 4; z++)
                {
                    // All five tables of all four modes get the same default initials and scores.
                    initials_Arcade[z][i] = "COM";
                    initials_Endless[z][i] = "COM";
                    initials_WallRun[z][i] = "COM";
                    initials_BossRush[z][i] = "COM";

                    // Point defaults fall and the boss-rush defaults rise, so index 0 is the best
                    // entry in every table. Arcade runs 50,000,000, 45,000,000, 40,000,000 and on;
                    // Endless 20,000,000, 18,000,000; WallRun 10,000, 9,000; BossRush 1140, 1740,
                    // 2340.
                    score_Arcade[z][i] = (ulong)(50000000 - (i * 5000000));
                    score_Endless[z][i] = (ulong)(20000000 - (i * 2000000));
                    score_WallRun[z][i] = (ulong)(10000 - (i * 1000));
                    score_BossRush[z][i] = (ulong)(1140 + (i * 600)); // Time in milliseconds
                }
            }
        }
    }
}
