/*
 * Keeps a ten-rank high score table for each of four game modes at five difficulties, lets the
 * player enter three characters for a new entry, and stores the scores plus some game options as
 * XML on an XNA storage device. CheckHighScore finds the rank a finished run earns; when there is
 * one, Update reads gamepad input for the initials and then calls SetHighScore, which shifts the
 * table, rebuilds the display strings and requests a save. Loading and saving happen in two
 * phases: LoadHighScores and SaveHighScores only raise flags and may open the device selector, and
 * Update finishes the request once the shared IAsyncResult completes.
 */
#region Using directives

using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

#endregion

namespace Rainbow_Runner
{
    class HighScoreTable
    {
        #region Fields

        /// <summary>
        /// Name of the container that DoSaveGame and DoLoadGame open; rr_highscores.sav lives
        /// inside it, so a different name here opens another container and the earlier file is not
        /// found.
        /// </summary>
        readonly string containerName = "Rainbow_Runner";
        /// <summary>
        /// Scores, initials and saved options; replaced whole by the deserialized object in
        /// SetLoadedData. Its count bounds every loop over ranks, and the display rows below hold
        /// 10 entries per difficulty, so count must stay at most 10 for SetScoreStrings and Draw to
        /// index in range.
        /// </summary>
        HighScoreData highScoreData = new HighScoreData(10);
        /// <summary>
        /// While true, LoadHighScores and SaveHighScores request nothing and Update finishes no
        /// pending request; it is set when the device disconnects or the selector returns no
        /// device, and nothing in this class sets it back to false.
        /// </summary>
        public bool savingDisabled = false;
        /// <summary>
        /// Set together with savingDisabled only when the selector finished without a device;
        /// unlike savingDisabled, it is not set when a chosen device later disconnects.
        /// </summary>
        public bool noDeviceSelected = false;

        /// <summary>
        /// Device returned by the selector; stays null if none was chosen, and LoadHighScores and
        /// Update check IsConnected on it before doing any work.
        /// </summary>
        StorageDevice storageDevice;
        /// <summary>
        /// Shared by two kinds of asynchronous work: first the device selector started in
        /// LoadHighScores or SaveHighScores, later the container open in DoSaveGame and DoLoadGame.
        /// Update waits for IsCompleted before finishing a request; once a device is chosen this
        /// holds an already completed result, so later requests finish on the next Update.
        /// </summary>
        IAsyncResult result;
        /// <summary>
        /// Pending-request flags raised by LoadHighScores and SaveHighScores and cleared by Update
        /// just before it finishes the request.
        /// </summary>
        bool needToLoadScores = false;
        bool needToSaveScores = false;
        /// <summary>
        /// Makes the selector run at most once: both Finish methods set it whether or not a device
        /// came back, and after that neither the selector nor EndShowSelector is called again.
        /// </summary>
        bool deviceBeenChosen = false;

        /// <summary>
        /// Display text per mode, indexed [difficulty][rank]; SetScoreStrings fills it from
        /// highScoreData and Draw reads it, so it goes stale if scores change without a
        /// SetScoreStrings call.
        /// </summary>
        public string[][] string_scoreArcade = new string[5][];
        public string[][] string_scoreEndless = new string[5][];
        public string[][] string_scoreWallRun = new string[5][];
        public string[][] string_scoreBossRush = new string[5][];

        /// <summary>
        /// Heading text indexed by displayDifficultyIndex and displayModeIndex; SetTableTitle
        /// copies the chosen pair into difficultyString and modeString.
        /// </summary>
        string[] difficultyTitles = new string[5];
        string[] modeTitles = new string[4];

        /// <summary>
        /// Holds the three characters being entered; ConvertLetters writes positions 0 to 2 from
        /// ToolSet.IN1 to IN3, and an index outside the mapped range leaves the previous character,
        /// starting from A.
        /// </summary>
        StringBuilder initialsBuilder = new StringBuilder("AAA", 3);
        /// <summary>
        /// Rank the current run earns, 0 being the top; -1 means the run does not enter the table.
        /// CheckHighScore sets it and SetHighScore writes there.
        /// </summary>
        int scoreIndex = -1;

        /// <summary>
        /// Heading text drawn above the table; empty until SetTableTitle is called.
        /// </summary>
        string modeString = "";
        string difficultyString = "";
        #endregion

        #region Create Empty Table
        /// <summary>
        /// Fills every display row with the placeholder 99:59:59, the same text SetScoreStrings
        /// produces for a clamped boss rush time, so Draw has strings to show before any data is
        /// loaded.
        /// </summary>
        public HighScoreTable()
        {
            // Rows for difficulties 0 to 4 with 10 ranks each, matching the [difficulty][rank]
            // indexing used everywhere else.
            for (int i = 0; i <= 4; i++)
            {
                string_scoreArcade[i] = new string[10];
                string_scoreEndless[i] = new string[10];
                string_scoreWallRun[i] = new string[10];
                string_scoreBossRush[i] = new string[10];
            }

            for (int i = 0; i < 10; i++)
            {
                for (int difficulty = 0; difficulty <= 4; difficulty++)
                {
                    string_scoreArcade[difficulty][i] = "99:59:59";
                    string_scoreEndless[difficulty][i] = "99:59:59";
                    string_scoreWallRun[difficulty][i] = "99:59:59";
                    string_scoreBossRush[difficulty][i] = "99:59:59";
                }
            }

            // The order here must follow the mapping in CheckHighScore (BEGINNER 0 through
            // MASOCHISTIC 4, RIDICULOUS shown as hard) and the displayModeIndex values set there.
            difficultyTitles[0] = "beginner";
            difficultyTitles[1] = "easy";
            difficultyTitles[2] = "normal";
            difficultyTitles[3] = "hard";
            difficultyTitles[4] = "masochistic";

            modeTitles[0] = "arcade";
            modeTitles[1] = "endless";
            modeTitles[2] = "wall hero";
            modeTitles[3] = "boss rush";
        }
        #endregion

        #region Save & Load Routines
        /// <summary>
        /// Decides whether the finished run enters the table for the current mode and difficulty.
        /// On a qualifying rank it switches to initial entry and leaves canSelectNextOption false
        /// until entry and the holdout finish; otherwise it refreshes the display strings and
        /// allows moving on at once. Both paths set displayToggle so Draw starts showing.
        /// </summary>
        public void CheckHighScore()
        {
            // When no save has been loaded this only requests a load; the data arrives in a later
            // Update, so the rank below is judged against the table in memory now.
            if (!ToolSet.DataLoaded)
            {
                LoadHighScores();
            }

            // Builds initialsBuilder, IS1 to IS3 and initials from the current ToolSet.IN1 to IN3
            // so the entry screen has its characters from the first frame.
            ConvertLetters();

            // Reset so a rank found for an earlier run does not carry over.
            scoreIndex = -1;

            //set difficulty
            int difficulty = 0;
            // Maps the difficulty to row index 0 to 4 and sets the difficulty the table shows; a
            // value not listed leaves difficulty at 0 and the display index unchanged.
            switch (ToolSet.DIFFICULTY)
            {
                case ToolSet.Difficulty.BEGINNER:
                    displayDifficultyIndex = 0;
                    difficulty = 0;
                    break;
                case ToolSet.Difficulty.EASY:
                    displayDifficultyIndex = 1;
                    difficulty = 1;
                    break;
                case ToolSet.Difficulty.NORMAL:
                    displayDifficultyIndex = 2;
                    difficulty = 2;
                    break;
                case ToolSet.Difficulty.RIDICULOUS:
                    displayDifficultyIndex = 3;
                    difficulty = 3;
                    break;
                case ToolSet.Difficulty.MASOCHISTIC:
                    displayDifficultyIndex = 4;
                    difficulty = 4;
                    break;
            }

            // Trial mode skips the search, so scoreIndex stays -1 and the run never enters the
            // table.
            if (!Guide.IsTrialMode)
            {
                // Scans ranks from the top and stops at the first one the run beats. Example for
                // arcade with scores 500, 400, 300 and a run of 450: rank 0 fails since 450 is not
                // above 500, rank 1 passes, scoreIndex becomes 1. A tie does not beat an entry, so
                // the run lands below an equal score.
                for (int i = 0; i < highScoreData.count; i++)
                {
                    // displayModeIndex is set inside the loop, so it changes only when count is
                    // above 0 and not in trial mode.
                    switch (ToolSet.GAMETYPE)
                    {
                        case ToolSet.GameType.ARCADE:
                            displayModeIndex = 0;
                            if (ToolSet.SCORE_ACTUAL > highScoreData.score_Arcade[difficulty][i])
                            {
                                scoreIndex = i;
                            }
                            break;
                        case ToolSet.GameType.ENDLESS:
                            displayModeIndex = 1;
                            if (ToolSet.SCORE_ACTUAL > highScoreData.score_Endless[difficulty][i])
                            {
                                scoreIndex = i;
                            }
                            break;
                        case ToolSet.GameType.WALLRUN:
                            displayModeIndex = 2;
                            if (ToolSet.SCORE_ACTUAL > highScoreData.score_WallRun[difficulty][i])
                            {
                                scoreIndex = i;
                            }
                            break;
                        case ToolSet.GameType.BOSSRUSH:
                            displayModeIndex = 3;
                            // Boss rush stores a time, so a smaller value ranks higher and the
                            // comparison is reversed.
                            if (ToolSet.SCORE_ACTUAL < highScoreData.score_BossRush[difficulty][i])
                            {
                                scoreIndex = i;
                            }
                            break;
                    }

                    if (scoreIndex > -1)
                    {
                        break;
                    }
                }
            }

            // A boss rush run that did not beat the game never enters the table, whatever its
            // time.
            if (ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH)
            {
                if (!ToolSet.GAMEBEATEN)
                {
                    scoreIndex = -1;
                }
            }

            // Entry mode: Update now reads gamepad input for the initials and calls SetHighScore
            // once the third character is confirmed.
            if (scoreIndex > -1)
            {
                canSelectNextOption = false;
                inputMode = true;
                displayToggle = true;
                return;
            }

            // No new entry: strings are rebuilt so the table shows current data, and the next
            // option is allowed at once without the holdout delay.
            SetScoreStrings();
            displayToggle = true;
            canSelectNextOption = true;
        }

        /// <summary>
        /// Inserts the run at scoreIndex for the current mode and difficulty with the initials set
        /// by Update, then rebuilds strings and requests a save. It needs scoreIndex to be 0 or
        /// more, which holds when called from Update's entry mode because CheckHighScore only
        /// enables that mode after finding a rank.
        /// </summary>
        public void SetHighScore()
        {
            //set difficulty
            int difficulty = 0;
            // Same mapping as CheckHighScore; the two must agree or the entry goes into a
            // different row than the one that was checked.
            switch (ToolSet.DIFFICULTY)
            {
                case ToolSet.Difficulty.BEGINNER:
                    difficulty = 0;
                    break;
                case ToolSet.Difficulty.EASY:
                    difficulty = 1;
                    break;
                case ToolSet.Difficulty.NORMAL:
                    difficulty = 2;
                    break;
                case ToolSet.Difficulty.RIDICULOUS:
                    difficulty = 3;
                    break;
                case ToolSet.Difficulty.MASOCHISTIC:
                    difficulty = 4;
                    break;
            }

            // Shifts entries down one rank from the bottom up to just below scoreIndex, dropping
            // the last. With 10 ranks and scoreIndex 1, i runs 9 down to 2: rank 9 takes rank 8
            // and so on until rank 2 takes rank 1, freeing rank 1. Going bottom up copies each
            // entry before it is overwritten.
            for (int i = highScoreData.count - 1; i > scoreIndex; i--)
            {
                switch (ToolSet.GAMETYPE)
                {
                    case ToolSet.GameType.ARCADE:
                        highScoreData.initials_Arcade[difficulty][i] = highScoreData.initials_Arcade[difficulty][i - 1];
                        highScoreData.score_Arcade[difficulty][i] = highScoreData.score_Arcade[difficulty][i - 1];
                        break;
                    case ToolSet.GameType.ENDLESS:
                        highScoreData.initials_Endless[difficulty][i] = highScoreData.initials_Endless[difficulty][i - 1];
                        highScoreData.score_Endless[difficulty][i] = highScoreData.score_Endless[difficulty][i - 1];
                        break;
                    case ToolSet.GameType.WALLRUN:
                        highScoreData.initials_WallRun[difficulty][i] = highScoreData.initials_WallRun[difficulty][i - 1];
                        highScoreData.score_WallRun[difficulty][i] = highScoreData.score_WallRun[difficulty][i - 1];
                        break;
                    case ToolSet.GameType.BOSSRUSH:
                        highScoreData.initials_BossRush[difficulty][i] = highScoreData.initials_BossRush[difficulty][i - 1];
                        highScoreData.score_BossRush[difficulty][i] = highScoreData.score_BossRush[difficulty][i - 1];
                        break;
                }
            }

            // Writes the run into the freed rank; initials holds the three characters confirmed in
            // Update.
            switch (ToolSet.GAMETYPE)
            {
                case ToolSet.GameType.ARCADE:
                    highScoreData.initials_Arcade[difficulty][scoreIndex] = initials;
                    highScoreData.score_Arcade[difficulty][scoreIndex] = ToolSet.SCORE_ACTUAL;
                    break;
                case ToolSet.GameType.ENDLESS:
                    highScoreData.initials_Endless[difficulty][scoreIndex] = initials;
                    highScoreData.score_Endless[difficulty][scoreIndex] = ToolSet.SCORE_ACTUAL;
                    break;
                case ToolSet.GameType.WALLRUN:
                    highScoreData.initials_WallRun[difficulty][scoreIndex] = initials;
                    highScoreData.score_WallRun[difficulty][scoreIndex] = ToolSet.SCORE_ACTUAL;
                    break;
                case ToolSet.GameType.BOSSRUSH:
                    highScoreData.initials_BossRush[difficulty][scoreIndex] = initials;
                    highScoreData.score_BossRush[difficulty][scoreIndex] = ToolSet.SCORE_ACTUAL;
                    break;
            }

            // Strings are rebuilt before the save is requested, so the table shows the new entry
            // even when saving is disabled.
            SetScoreStrings();
            SaveHighScores();
        }

        /// <summary>
        /// Starts the process of loading the high scores. If this
        /// has not been done before, the player is asked to (potentially) choose
        /// a storage device.
        /// </summary>
        public void LoadHighScores()
        {
                // With saving disabled no load is requested and the table keeps its current
                // contents.
                if (!savingDisabled)
                {
                    // If we already have a device selected...
                    if (storageDevice != null)
                    {
                        // Check to make sure our device is still valid
                        if (!storageDevice.IsConnected)
                            savingDisabled = true;
                    }

                    // The selector opens only before a device has been chosen and only when no
                    // selector or container operation is still running; otherwise the existing
                    // result is reused.
                    if (!deviceBeenChosen)
                    {
                        if ((result == null) || (result.IsCompleted))
                        {
                            result = StorageDevice.BeginShowSelector(
                                null, null);
                        }
                    }

                    // Set even when the device was just found disconnected above; Update ignores
                    // it then because savingDisabled is now true.
                    needToLoadScores = true;
                }
        }

        /// <summary>
        /// Starts the process of saving the high scores. If this
        /// has not been done before, the player is asked to (potentially) choose
        /// a storage device.
        /// </summary>
        public void SaveHighScores()
        {
                // Unlike LoadHighScores this does not recheck the device here; Update checks
                // IsConnected before finishing any save.
                if (!savingDisabled)
                {
                    if (!deviceBeenChosen)
                    {
                        if ((result == null) || (result.IsCompleted))
                        {
                            result = StorageDevice.BeginShowSelector(
                                null, null);
                        }
                    }

                    // Update calls FinishSavingHighScores on the first frame where result reports
                    // completion.
                    needToSaveScores = true;
                }
        }

        /// <summary>
        /// Completes a save request from Update. On the first call the selector result gives the
        /// device; a null device disables saving, and deviceBeenChosen is set either way so the
        /// selector is not shown again.
        /// </summary>
        private void FinishSavingHighScores()
        {
            // If a device has not been chosen yet...
            if (!deviceBeenChosen)
            {
                // Get the selected device from the result
                storageDevice = StorageDevice.EndShowSelector(result);

                // If the selected device is invalid... 
                if ((storageDevice == null))
                {
                    savingDisabled = true;
                    noDeviceSelected = true;
                }

                deviceBeenChosen = true;
            }

            // Saving runs synchronously from here, so Update does not return until the file is
            // written.
            if (storageDevice != null)
            {
                DoSaveGame(storageDevice);
            }
        }

        /// <summary>
        /// Load counterpart of FinishSavingHighScores with the same one-time device choice; only
        /// the final call differs.
        /// </summary>
        private void FinishLoadingHighScores()
        {
            // If a device has not been chosen yet...
            if (!deviceBeenChosen)
            {
                // Get the selected device from the result
                storageDevice = StorageDevice.EndShowSelector(result);

                // If the selected device is invalid...
                if ((storageDevice == null))
                {
                    savingDisabled = true;
                    noDeviceSelected = true;
                }

                deviceBeenChosen = true;
            }

            if (storageDevice != null)
            {
                DoLoadGame(storageDevice);
            }
        }

        /// <summary>
        /// Writes the options and whole table as XML into rr_highscores.sav, replacing any earlier
        /// file. It blocks on the container open and can throw from the storage or serializer
        /// calls; the finally block still closes the stream and disposes the container.
        /// </summary>
        public void DoSaveGame(StorageDevice device)
        {
            // Copies the current ToolSet options into highScoreData first so the file carries them
            // alongside the scores.
            SetSavedData();

            // data refers to the same object as highScoreData, not a copy.
            HighScoreData data = highScoreData;

            // Open a storage container
            result =
                device.BeginOpenContainer(containerName, null, null);
            // Wait for the WaitHandle to become signaled
            result.AsyncWaitHandle.WaitOne();
            // Get the StorageContainer
            // NOTE: This will not block because the code above ensured we are 
            // done waiting
            StorageContainer container = device.EndOpenContainer(result);
            // Close the wait handle
            result.AsyncWaitHandle.Close();

            // DoLoadGame uses the same name; the two must match or saved scores are not found on
            // load.
            string filename = "rr_highscores.sav";

            if (container.FileExists(filename))
                container.DeleteFile(filename);

            // Create the file
            Stream stream = container.CreateFile(filename);
            try
            {
                // Use Xml Seriailizer to serialize to the stream
                XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                serializer.Serialize(stream, data);
            }
            finally
            {
                // Close the stream
                stream.Close();

                // Dispose the container, for safety
                container.Dispose();
            }
        }

        /// <summary>
        /// Reads rr_highscores.sav and, when it deserializes, replaces the table and options
        /// through SetLoadedData. A missing file or an InvalidOperationException returns without
        /// changes, so ToolSet.DataLoaded is not set here and CheckHighScore requests another load
        /// next time if it was false.
        /// </summary>
        public void DoLoadGame(StorageDevice device)
        {
            // Open a storage container
            result = device.BeginOpenContainer(containerName, null, null);
            // Wait for the WaitHandle to become signaled
            result.AsyncWaitHandle.WaitOne();
            // Get the StorageContainer
            // NOTE: This will not block because the code above ensured
            // we are done waiting
            StorageContainer container = device.EndOpenContainer(result);
            // Close the wait handle
            result.AsyncWaitHandle.Close();

            string filename = "rr_highscores.sav";
            // The container is disposed here because this early return comes before the try block
            // and its finally.
            if (!container.FileExists(filename))
            {
                container.Dispose();
                return;
            }

            // Open the file
            Stream stream = container.OpenFile(filename, FileMode.Open);

            // Create an XmlSerializer to handle the HighScoreData
            XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));

            HighScoreData data;
            // On the catch path the return runs after the finally block has closed the stream and
            // disposed the container.
            try
            {
                // Deserialize the HighScoreData
                data = (HighScoreData)serializer.Deserialize(stream);
            }
            catch (InvalidOperationException)
            {
                // A corrupt save is not loaded: the scores and options stay as they are
                return;
            }
            finally
            {
                // Close the file
                stream.Close();

                // Dispose the container
                container.Dispose();
            }

            // Reached only after a successful read, so a failed read never replaces highScoreData.
            SetLoadedData(data);
        }

        /// <summary>
        /// Update gets called every frame and checks the state of
        /// the save device and save/load procedures.
        /// </summary>
        public void Update()
        {
                // If we already have a device selected...
                if (storageDevice != null)
                {
                    // Check to make sure our device is still valid
                    if (!storageDevice.IsConnected)
                        savingDisabled = true;
                }

                // If saving is enabled, there is an active device selection,
                // and that selection is complete...
                if (!savingDisabled
                    && (result != null)
                    && (result.IsCompleted))
                {
                    // If we need to save scores, then do so
                    if (needToSaveScores)
                    {
                        // Cleared first, so each request is attempted once; if finishing throws,
                        // no save stays pending.
                        needToSaveScores = false;

                        FinishSavingHighScores();
                    }
                    
                    // If we need to load scores, then do so
                    if (needToLoadScores)
                    {
                        // A save and a load pending together both finish in the same frame, save
                        // first.
                        needToLoadScores = false;

                        FinishLoadingHighScores();
                    }
                }

            // After entry is confirmed, holdoutTimer counts down once per frame before the next
            // option is allowed. From 15 it takes 15 frames to reach 0 and one more frame to set
            // canSelectNextOption.
            if (!inputMode && !canSelectNextOption)
            {
                if (holdoutTimer!=0)
                {
                    holdoutTimer--;
                }
                else
                {
                    holdoutTimer = 0;
                    canSelectNextOption = true;
                }
            }

            // displayIterationTimer has two uses: outside entry mode it counts up to 100 and Draw
            // uses it to reveal rows one by one; in entry mode it cycles for the cursor blink.
            if (displayIterationTimer < 100)
            { displayIterationTimer++; }

            if (inputMode)
            {
                // Wrapping after the increment makes the counter run 0 to 9 in a ten-frame cycle;
                // Draw shows the cursor for values under 5, so it is visible half the time.
                if (displayIterationTimer > 9)
                { displayIterationTimer = 0; }

                // A single step fires only on the frame the stick moves past 0.5 or DPadUp goes
                // down, tested by comparing ToolSet.gps with ToolSet.pgps, so holding the input
                // does not step every frame.
                if ((ToolSet.gps.ThumbSticks.Left.Y > 0.5f && ToolSet.pgps.ThumbSticks.Left.Y <= 0.5f)
                    || (ToolSet.gps.IsButtonDown(Buttons.DPadUp) && ToolSet.pgps.IsButtonUp(Buttons.DPadUp)))
                {
                    SoundManager.Play((int)ToolSet.SoundEffect.SELECT);
                    // Each character index runs 0 to 36 and wraps: up from 36 gives 0, matching
                    // the A to Z, 0 to 9 and space order in ConvertLetters. Example: index 25 (Z)
                    // goes to 26 (0).
                    if (digitIndex == 0)
                    {
                        if (ToolSet.IN1 < 36)
                        {
                            ToolSet.IN1++;
                        }
                        else
                        {
                            ToolSet.IN1 = 0;
                        }
                    }
                    else if (digitIndex == 1)
                    {
                        if (ToolSet.IN2 < 36)
                        {
                            ToolSet.IN2++;
                        }
                        else
                        {
                            ToolSet.IN2 = 0;
                        }
                    }
                    else if (digitIndex == 2)
                    {
                        if (ToolSet.IN3 < 36)
                        {
                            ToolSet.IN3++;
                        }
                        else
                        {
                            ToolSet.IN3 = 0;
                        }
                    }
                    // Rebuilds the characters after each change so Draw shows the new one on this
                    // frame.
                    ConvertLetters();
                }

                // Downward counterpart: down from 0 wraps to 36, the space.
                if ((ToolSet.gps.ThumbSticks.Left.Y < -0.5f && ToolSet.pgps.ThumbSticks.Left.Y >= -0.5f)
                    || (ToolSet.gps.IsButtonDown(Buttons.DPadDown) && ToolSet.pgps.IsButtonUp(Buttons.DPadDown)))
                {
                    SoundManager.Play((int)ToolSet.SoundEffect.SELECT);
                    if (digitIndex == 0)
                    {
                        if (ToolSet.IN1 > 0)
                        {
                            ToolSet.IN1--;
                        }
                        else
                        {
                            ToolSet.IN1 = 36;
                        }
                    }
                    else if (digitIndex == 1)
                    {
                        if (ToolSet.IN2 > 0)
                        {
                            ToolSet.IN2--;
                        }
                        else
                        {
                            ToolSet.IN2 = 36;
                        }
                    }
                    else if (digitIndex == 2)
                    {
                        if (ToolSet.IN3 > 0)
                        {
                            ToolSet.IN3--;
                        }
                        else
                        {
                            ToolSet.IN3 = 36;
                        }
                    }
                    ConvertLetters();
                }

                // Auto-repeat: holdTimer counts frames the up input is held; past 30 a step fires
                // on each frame divisible by 3, so the first repeat comes on frame 33 and then
                // every third frame.
                if (ToolSet.gps.IsButtonDown(Buttons.DPadUp) || ToolSet.gps.ThumbSticks.Left.Y > 0.5f)
                {
                    holdTimer++;
                    if (holdTimer > 30 && holdTimer%3==0)
                    {
                        SoundManager.Play((int)ToolSet.SoundEffect.SELECT);
                        if (digitIndex == 0)
                        {
                            if (ToolSet.IN1 < 36)
                            {
                                ToolSet.IN1++;
                            }
                            else
                            {
                                ToolSet.IN1 = 0;
                            }
                        }
                        else if (digitIndex == 1)
                        {
                            if (ToolSet.IN2 < 36)
                            {
                                ToolSet.IN2++;
                            }
                            else
                            {
                                ToolSet.IN2 = 0;
                            }
                        }
                        else if (digitIndex == 2)
                        {
                            if (ToolSet.IN3 < 36)
                            {
                                ToolSet.IN3++;
                            }
                            else
                            {
                                ToolSet.IN3 = 0;
                            }
                        }
                        ConvertLetters();
                    }
                }
                // Same repeat for down. Both blocks add to holdTimer, so holding up and down
                // together advances it by two per frame.
                if (ToolSet.gps.IsButtonDown(Buttons.DPadDown) || ToolSet.gps.ThumbSticks.Left.Y < -0.5f)
                {
                    holdTimer++;
                    if (holdTimer > 30 && holdTimer % 3 == 0)
                    {
                        SoundManager.Play((int)ToolSet.SoundEffect.SELECT);
                        if (digitIndex == 0)
                        {
                            if (ToolSet.IN1 > 0)
                            {
                                ToolSet.IN1--;
                            }
                            else
                            {
                                ToolSet.IN1 = 36;
                            }
                        }
                        else if (digitIndex == 1)
                        {
                            if (ToolSet.IN2 > 0)
                            {
                                ToolSet.IN2--;
                            }
                            else
                            {
                                ToolSet.IN2 = 36;
                            }
                        }
                        else if (digitIndex == 2)
                        {
                            if (ToolSet.IN3 > 0)
                            {
                                ToolSet.IN3--;
                            }
                            else
                            {
                                ToolSet.IN3 = 36;
                            }
                        }
                        ConvertLetters();
                    }
                }

                // holdTimer resets only when the stick is within 0.5 of centre and neither DPadUp
                // nor DPadDown is down, so a release restarts the 30-frame delay.
                if (ToolSet.gps.IsButtonUp(Buttons.DPadUp) && ToolSet.gps.ThumbSticks.Left.Y >= -0.5f)
                {
                    if (ToolSet.gps.IsButtonUp(Buttons.DPadDown) && ToolSet.gps.ThumbSticks.Left.Y <= 0.5f)
                    {
                        holdTimer = 0;
                    }
                }

                // Confirming moves the cursor right; on the third character it ends entry instead.
                if ((ToolSet.gps.IsButtonDown(Buttons.RightShoulder) && ToolSet.pgps.IsButtonUp(Buttons.RightShoulder))
                    || (ToolSet.gps.IsButtonDown(Buttons.DPadRight) && ToolSet.pgps.IsButtonUp(Buttons.DPadRight)))
                {
                    if (digitIndex < 2)
                    {
                        SoundManager.Play((int)ToolSet.SoundEffect.ENTER);
                        digitIndex++;
                        // Returning here keeps the LeftShoulder check from running in the same
                        // frame.
                        return;
                    }
                    else
                    {
                        // Final confirm: leaves entry mode, arms the 15-frame holdout handled
                        // above, resets the cursor, restarts the row reveal from 0 and stores the
                        // run.
                        SoundManager.Play((int)ToolSet.SoundEffect.ENTER);
                        inputMode = false;
                        holdoutTimer = 15;
                        digitIndex = 0;
                        displayIterationTimer = 0;
                        // Same text as initialsBuilder, rebuilt from the three one-character
                        // strings ConvertLetters keeps.
                        initials = IS1 + IS2 + IS3;
                        SetHighScore();
                        return;
                    }
                }

                // Moves back one character, never below the first; the chosen characters are kept.
                if (ToolSet.gps.IsButtonDown(Buttons.LeftShoulder) && ToolSet.pgps.IsButtonUp(Buttons.LeftShoulder) && digitIndex > 0)
                {
                    SoundManager.Play((int)ToolSet.SoundEffect.BACK);
                    digitIndex--;
                }
            }
        }

        /// <summary>
        /// Maps each index 0 to 25 to A to Z, 26 to 35 to the digits 0 to 9 and 36 to a space,
        /// writing positions 0 to 2 of initialsBuilder. An index outside 0 to 36 matches no case
        /// and leaves that character unchanged. The three switches must stay in step with the 0 to
        /// 36 wrap in Update.
        /// </summary>
        public void ConvertLetters()
        {
            switch (ToolSet.IN1)
            {
                case 0:
                    initialsBuilder[0] = 'A';
                    break;
                case 1:
                    initialsBuilder[0] = 'B';
                    break;
                case 2:
                    initialsBuilder[0] = 'C';
                    break;
                case 3:
                    initialsBuilder[0] = 'D';
                    break;
                case 4:
                    initialsBuilder[0] = 'E';
                    break;
                case 5:
                    initialsBuilder[0] = 'F';
                    break;
                case 6:
                    initialsBuilder[0] = 'G';
                    break;
                case 7:
                    initialsBuilder[0] = 'H';
                    break;
                case 8:
                    initialsBuilder[0] = 'I';
                    break;
                case 9:
                    initialsBuilder[0] = 'J';
                    break;
                case 10:
                    initialsBuilder[0] = 'K';
                    break;
                case 11:
                    initialsBuilder[0] = 'L';
                    break;
                case 12:
                    initialsBuilder[0] = 'M';
                    break;
                case 13:
                    initialsBuilder[0] = 'N';
                    break;
                case 14:
                    initialsBuilder[0] = 'O';
                    break;
                case 15:
                    initialsBuilder[0] = 'P';
                    break;
                case 16:
                    initialsBuilder[0] = 'Q';
                    break;
                case 17:
                    initialsBuilder[0] = 'R';
                    break;
                case 18:
                    initialsBuilder[0] = 'S';
                    break;
                case 19:
                    initialsBuilder[0] = 'T';
                    break;
                case 20:
                    initialsBuilder[0] = 'U';
                    break;
                case 21:
                    initialsBuilder[0] = 'V';
                    break;
                case 22:
                    initialsBuilder[0] = 'W';
                    break;
                case 23:
                    initialsBuilder[0] = 'X';
                    break;
                case 24:
                    initialsBuilder[0] = 'Y';
                    break;
                case 25:
                    initialsBuilder[0] = 'Z';
                    break;
                case 26:
                    initialsBuilder[0] = '0';
                    break;
                case 27:
                    initialsBuilder[0] = '1';
                    break;
                case 28:
                    initialsBuilder[0] = '2';
                    break;
                case 29:
                    initialsBuilder[0] = '3';
                    break;
                case 30:
                    initialsBuilder[0] = '4';
                    break;
                case 31:
                    initialsBuilder[0] = '5';
                    break;
                case 32:
                    initialsBuilder[0] = '6';
                    break;
                case 33:
                    initialsBuilder[0] = '7';
                    break;
                case 34:
                    initialsBuilder[0] = '8';
                    break;
                case 35:
                    initialsBuilder[0] = '9';
                    break;
                case 36:
                    initialsBuilder[0] = ' ';
                    break;
            }
            switch (ToolSet.IN2)
            {
                case 0:
                    initialsBuilder[1] = 'A';
                    break;
                case 1:
                    initialsBuilder[1] = 'B';
                    break;
                case 2:
                    initialsBuilder[1] = 'C';
                    break;
                case 3:
                    initialsBuilder[1] = 'D';
                    break;
                case 4:
                    initialsBuilder[1] = 'E';
                    break;
                case 5:
                    initialsBuilder[1] = 'F';
                    break;
                case 6:
                    initialsBuilder[1] = 'G';
                    break;
                case 7:
                    initialsBuilder[1] = 'H';
                    break;
                case 8:
                    initialsBuilder[1] = 'I';
                    break;
                case 9:
                    initialsBuilder[1] = 'J';
                    break;
                case 10:
                    initialsBuilder[1] = 'K';
                    break;
                case 11:
                    initialsBuilder[1] = 'L';
                    break;
                case 12:
                    initialsBuilder[1] = 'M';
                    break;
                case 13:
                    initialsBuilder[1] = 'N';
                    break;
                case 14:
                    initialsBuilder[1] = 'O';
                    break;
                case 15:
                    initialsBuilder[1] = 'P';
                    break;
                case 16:
                    initialsBuilder[1] = 'Q';
                    break;
                case 17:
                    initialsBuilder[1] = 'R';
                    break;
                case 18:
                    initialsBuilder[1] = 'S';
                    break;
                case 19:
                    initialsBuilder[1] = 'T';
                    break;
                case 20:
                    initialsBuilder[1] = 'U';
                    break;
                case 21:
                    initialsBuilder[1] = 'V';
                    break;
                case 22:
                    initialsBuilder[1] = 'W';
                    break;
                case 23:
                    initialsBuilder[1] = 'X';
                    break;
                case 24:
                    initialsBuilder[1] = 'Y';
                    break;
                case 25:
                    initialsBuilder[1] = 'Z';
                    break;
                case 26:
                    initialsBuilder[1] = '0';
                    break;
                case 27:
                    initialsBuilder[1] = '1';
                    break;
                case 28:
                    initialsBuilder[1] = '2';
                    break;
                case 29:
                    initialsBuilder[1] = '3';
                    break;
                case 30:
                    initialsBuilder[1] = '4';
                    break;
                case 31:
                    initialsBuilder[1] = '5';
                    break;
                case 32:
                    initialsBuilder[1] = '6';
                    break;
                case 33:
                    initialsBuilder[1] = '7';
                    break;
                case 34:
                    initialsBuilder[1] = '8';
                    break;
                case 35:
                    initialsBuilder[1] = '9';
                    break;
                case 36:
                    initialsBuilder[1] = ' ';
                    break;
            }
            switch (ToolSet.IN3)
            {
                case 0:
                    initialsBuilder[2] = 'A';
                    break;
                case 1:
                    initialsBuilder[2] = 'B';
                    break;
                case 2:
                    initialsBuilder[2] = 'C';
                    break;
                case 3:
                    initialsBuilder[2] = 'D';
                    break;
                case 4:
                    initialsBuilder[2] = 'E';
                    break;
                case 5:
                    initialsBuilder[2] = 'F';
                    break;
                case 6:
                    initialsBuilder[2] = 'G';
                    break;
                case 7:
                    initialsBuilder[2] = 'H';
                    break;
                case 8:
                    initialsBuilder[2] = 'I';
                    break;
                case 9:
                    initialsBuilder[2] = 'J';
                    break;
                case 10:
                    initialsBuilder[2] = 'K';
                    break;
                case 11:
                    initialsBuilder[2] = 'L';
                    break;
                case 12:
                    initialsBuilder[2] = 'M';
                    break;
                case 13:
                    initialsBuilder[2] = 'N';
                    break;
                case 14:
                    initialsBuilder[2] = 'O';
                    break;
                case 15:
                    initialsBuilder[2] = 'P';
                    break;
                case 16:
                    initialsBuilder[2] = 'Q';
                    break;
                case 17:
                    initialsBuilder[2] = 'R';
                    break;
                case 18:
                    initialsBuilder[2] = 'S';
                    break;
                case 19:
                    initialsBuilder[2] = 'T';
                    break;
                case 20:
                    initialsBuilder[2] = 'U';
                    break;
                case 21:
                    initialsBuilder[2] = 'V';
                    break;
                case 22:
                    initialsBuilder[2] = 'W';
                    break;
                case 23:
                    initialsBuilder[2] = 'X';
                    break;
                case 24:
                    initialsBuilder[2] = 'Y';
                    break;
                case 25:
                    initialsBuilder[2] = 'Z';
                    break;
                case 26:
                    initialsBuilder[2] = '0';
                    break;
                case 27:
                    initialsBuilder[2] = '1';
                    break;
                case 28:
                    initialsBuilder[2] = '2';
                    break;
                case 29:
                    initialsBuilder[2] = '3';
                    break;
                case 30:
                    initialsBuilder[2] = '4';
                    break;
                case 31:
                    initialsBuilder[2] = '5';
                    break;
                case 32:
                    initialsBuilder[2] = '6';
                    break;
                case 33:
                    initialsBuilder[2] = '7';
                    break;
                case 34:
                    initialsBuilder[2] = '8';
                    break;
                case 35:
                    initialsBuilder[2] = '9';
                    break;
                case 36:
                    initialsBuilder[2] = ' ';
                    break;
            }

            // IS1 to IS3 are drawn separately so each character sits at its own position on the
            // entry screen; initials is the combined text SetHighScore stores.
            IS1 = initialsBuilder[0].ToString();
            IS2 = initialsBuilder[1].ToString();
            IS3 = initialsBuilder[2].ToString();
            initials = initialsBuilder.ToString();
        }

        /// <summary>
        /// Rebuilds every display string from highScoreData for all modes and difficulties. Arcade,
        /// endless and wall run use the number's plain text; boss rush values are taken as seconds
        /// and formatted as M:SS, MM:SS or H:MM:SS, with a leading space so a single-digit first
        /// field still takes two characters.
        /// </summary>
        public void SetScoreStrings()
        {
            for (int i = 0; i < highScoreData.count; i++)
            {
                for (int difficulty = 0; difficulty<=4; difficulty++)
                {
                    string_scoreArcade[difficulty][i] = highScoreData.score_Arcade[difficulty][i].ToString();
                    string_scoreEndless[difficulty][i] = highScoreData.score_Endless[difficulty][i].ToString();
                    string_scoreWallRun[difficulty][i] = highScoreData.score_WallRun[difficulty][i].ToString();

                    // Starts from the template ' 0:00'; every edit below indexes from timeLength,
                    // which is read before any edit and is 5.
                    StringBuilder timeBuilder = new StringBuilder(" 0:00", 8);

                    int seconds = 0;
                    int minutes = 0;
                    int hours = 0;

                    // Splits the total into hours, minutes and seconds by floor division. Example:
                    // 3725 gives hours 1, minutes 62 minus 60 = 2, seconds 3725 minus 3600 minus
                    // 120 = 5.
                    hours = (int)(Math.Floor((double)highScoreData.score_BossRush[difficulty][i] / 3600));
                    minutes = (int)(Math.Floor((double)highScoreData.score_BossRush[difficulty][i] / 60)) - (60 * hours);
                    seconds = (int)(Math.Floor((double)highScoreData.score_BossRush[difficulty][i] / 1)) - (3600 * hours) - (60 * minutes);

                    // Times of 100 hours or more are shown as 99:59:59, the largest value the
                    // two-digit hour field holds.
                    if (hours > 99)
                    {
                        hours = 99;
                        minutes = 59;
                        seconds = 59;
                    }

                    int timeLength = timeBuilder.Length;

                    // Replaces the seconds: removing the last two characters leaves ' 0:', then
                    // two digits go back at index 3, zero-padded below 10. Example: 5 seconds
                    // gives ' 0:05'.
                    timeBuilder.Remove(timeLength-2, 2);
                    if (seconds < 10)
                    {
                        timeBuilder.Insert(timeLength - 2, "0");
                        timeBuilder.Insert(timeLength - 1, seconds.ToString());
                    }
                    else
                    {
                        timeBuilder.Insert(timeLength - 2, seconds.ToString());
                    }

                    // Replaces the leading ' 0' with the minutes: a space pad when there are no
                    // hours, a zero pad when hours follow, otherwise two digits. Example: 75
                    // seconds gives ' 1:15'; 3725 gives '02:05' at this point.
                    timeBuilder.Remove(timeLength-5, 2);
                    if (minutes < 10)
                    {
                        if (hours > 0)
                        { timeBuilder.Insert(timeLength-5, "0"); }
                        else
                        { timeBuilder.Insert(timeLength - 5, " "); }
                        timeBuilder.Insert(timeLength - 4, minutes.ToString());
                    }
                    else
                    {
                        timeBuilder.Insert(timeLength-5, minutes.ToString());
                     }

                    if (timeLength > 5)
                    { timeBuilder.Remove(timeLength-8, 3); }

                    // Hours are prefixed as a two-character field and a colon goes in at index 2.
                    // Example: 3725 gives ' 102:05', then ' 1:02:05'; 36000 gives '1000:00', then
                    // '10:00:00'.
                    if (hours > 0)
                    {
                        if (hours < 10)
                        {
                            timeBuilder.Insert(0, " ");
                            timeBuilder.Insert(1, hours.ToString());
                        }
                        else
                        {
                            timeBuilder.Insert(0, hours.ToString());
                        }
                        timeBuilder.Insert(2, ":");
                    }

                    string_scoreBossRush[difficulty][i] = timeBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Copies the option settings from ToolSet into highScoreData; DoSaveGame calls it just
        /// before serializing, so the file holds the options current at save time.
        /// </summary>
        private void SetSavedData()
        {
            highScoreData.OPTION_CONTROLTYPE = ToolSet.OPTION_CONTROLTYPE;
            highScoreData.OPTION_SOUTHPAW = ToolSet.OPTION_SOUTHPAW;
            highScoreData.OPTION_VIBRATION = ToolSet.OPTION_VIBRATION;
            highScoreData.OPTION_SHAKING = ToolSet.OPTION_SHAKING;
            highScoreData.EFFECTSVOLUME = ToolSet.effectsVolume;
            highScoreData.MUSICVOLUME = ToolSet.musicVolume;
        }

        /// <summary>
        /// Adopts a freshly read table: replaces highScoreData, rebuilds the display strings from
        /// it, then pushes the saved options back into ToolSet.
        /// </summary>
        private void SetLoadedData(HighScoreData data)
        {
            highScoreData = data;
            SetScoreStrings();

            ToolSet.OPTION_CONTROLTYPE = highScoreData.OPTION_CONTROLTYPE;
            ToolSet.OPTION_SOUTHPAW = highScoreData.OPTION_SOUTHPAW;
            ToolSet.effectsVolume = highScoreData.EFFECTSVOLUME;
            ToolSet.musicVolume = highScoreData.MUSICVOLUME;
            ToolSet.OPTION_VIBRATION = highScoreData.OPTION_VIBRATION;
            ToolSet.OPTION_SHAKING = highScoreData.OPTION_SHAKING;
            // Set only here, after a successful read; CheckHighScore tests it to decide whether to
            // request a load.
            ToolSet.DataLoaded = true;
        }
        #endregion

        /// <summary>
        /// Draw renders nothing until this is true; CheckHighScore sets it and nothing in this
        /// class clears it.
        /// </summary>
        public bool displayToggle = false;

        /// <summary>
        /// Index into difficultyTitles and the [difficulty] rows Draw reads, while displayModeIndex
        /// picks the title and the mode case in Draw; CheckHighScore sets both for the current run.
        /// </summary>
        public int displayDifficultyIndex = 0;
        public int displayModeIndex = 0;
        public int displayIterationTimer = 0;

        /// <summary>
        /// Which of the three characters is being edited, 0 to 2; Update moves it and Draw places
        /// the cursor from it.
        /// </summary>
        private int digitIndex = 0;
        /// <summary>
        /// One-character strings set by ConvertLetters; null until ConvertLetters first runs.
        /// </summary>
        private string IS1;
        private string IS2;
        private string IS3;

        private string initials;

        /// <summary>
        /// While true, Update reads entry input and Draw shows the entry screen instead of the
        /// table.
        /// </summary>
        public bool inputMode = false;
        /// <summary>
        /// Frames the up or down input has been held in entry mode, used for auto-repeat.
        /// </summary>
        private int holdTimer = 0;
        /// <summary>
        /// False during entry and the holdout after it; true once CheckHighScore finds no rank or
        /// the holdout ends.
        /// </summary>
        public bool canSelectNextOption = false;
        /// <summary>
        /// Frames left before canSelectNextOption turns true after entry; set to 15 on the final
        /// confirm.
        /// </summary>
        private int holdoutTimer = 0;

        /// <summary>
        /// Draw reads only modeString and difficultyString, so the heading matches the display
        /// indices only after this runs.
        /// </summary>
        public void SetTableTitle()
        {
            difficultyString = difficultyTitles[displayDifficultyIndex];
            modeString = modeTitles[displayModeIndex];
        }

        /// <summary>
        /// Draws nothing until displayToggle is set. In trial mode it shows only a notice; in entry
        /// mode the three characters, the run's score or timer and a blinking cursor; otherwise the
        /// ranks of the selected mode and difficulty in two columns of five.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            Vector2 position = Vector2.Zero;
            Vector2 pos0 = new Vector2(70, 70);
            Vector2 pos1 = new Vector2(70, 70);

            if (displayToggle)
            {
                if (!Guide.IsTrialMode)
                {
                    if (inputMode)
                    {
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, "new high score!", pos0, Color.White);

                        // Characters sit 35 pixels apart from x offset 50, the same spacing the
                        // cursor position below uses.
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, IS1, pos0 + new Vector2(50, 60), Color.White);
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, IS2, pos0 + new Vector2(85, 60), Color.White);
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, IS3, pos0 + new Vector2(120, 60), Color.White);
                        // Boss rush shows the run's timer text instead of its score text, matching
                        // the time-based ranking.
                        if (ToolSet.GAMETYPE == ToolSet.GameType.BOSSRUSH)
                        { spriteBatch.DrawString(ToolSet.spriteFontSmall, ToolSet.TIMER_STRING, pos0 + new Vector2(185, 60), Color.White); }
                        else
                        { spriteBatch.DrawString(ToolSet.spriteFontSmall, ToolSet.SCORE_DISPLAYSTR, pos0 + new Vector2(185, 60), Color.White); }

                        if (displayIterationTimer < 5)
                        {
                            // The cursor's x offset is 50 + 35 * digitIndex, placing it under IS1,
                            // IS2 or IS3 for digitIndex 0, 1 or 2.
                            spriteBatch.DrawString(ToolSet.spriteFontSmall, "_", pos0 + new Vector2(35 * digitIndex + 50, 75), Color.White);
                        }
                    }
                    else
                    {
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, modeString, pos0, Color.White);
                        spriteBatch.DrawString(ToolSet.spriteFontSmall, difficultyString, pos0 + new Vector2(330, 0), Color.White);

                        for (int i = 0; i < highScoreData.count; i++)
                        {
                            // Staggered reveal: for ranks 0 to 4 floor(i/5) is 0, so the threshold
                            // is i - 5 * (0 - 1) + 1 = i + 6; for ranks 5 to 9 it is 1, giving i +
                            // 1. Ranks 0 and 5 appear once the timer passes 6, ranks 4 and 9 once
                            // it passes 10, so both columns fill row by row together.
                            if (displayIterationTimer > i - (5 * ((int)Math.Floor((double)((double)i / 5)) - 1)) + 1)
                            {
                                // Ranks 0 to 4 go in the left column and 5 to 9 in the right, 50
                                // pixels per row from y 130.
                                if (i < 5)
                                {
                                    position.X = 80;
                                    position.Y = 130 + (50 * i);
                                }
                                else
                                {
                                    position.X = 680;
                                    position.Y = 130 + (50 * (i - 5));
                                }
                                // Initials come straight from highScoreData while scores come from
                                // the prebuilt strings, so SetScoreStrings must have run after the
                                // last change to highScoreData for the two to agree.
                                switch (displayModeIndex)
                                {
                                    case 0:
                                        spriteBatch.DrawString(ToolSet.spriteFontSmall, highScoreData.initials_Arcade[displayDifficultyIndex][i], position, Color.White);
                                        spriteBatch.DrawString(ToolSet.spriteFontSmall, string_scoreArcade[displayDifficultyIndex][i], position + new Vector2(150, 0), Color.White);
                                        break;
                                    case 1:
                                        spriteBatch.DrawString(ToolSet.spriteFontSmall, highScoreData.initials_Endless[displayDifficultyIndex][i], position, Color.White);
                                        spriteBatch.DrawString(ToolSet.spriteFontSmall, string_scoreEndless[displayDifficultyIndex][i], position + new Vector2(150, 0), Color.White);
                                        break;
                                    case 2:
                                        spriteBatch.DrawString(ToolSet.spriteFontSmall, highScoreData.initials_WallRun[displayDifficultyIndex][i], position, Color.White);
                                        spriteBatch.DrawString(ToolSet.spriteFontSmall, string_scoreWallRun[displayDifficultyIndex][i], position + new Vector2(150, 0), Color.White);
                                        break;
                                    case 3:
                                        spriteBatch.DrawString(ToolSet.spriteFontSmall, highScoreData.initials_BossRush[displayDifficultyIndex][i], position, Color.White);
                                        spriteBatch.DrawString(ToolSet.spriteFontSmall, string_scoreBossRush[displayDifficultyIndex][i], position + new Vector2(150, 0), Color.White);
                                        break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    spriteBatch.DrawString(ToolSet.spriteFontSmall, "scores are not saved in demo mode", pos0, Color.White);
                }
            }
        }
    }
}
