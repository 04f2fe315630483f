using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Rainbow_Runner;
using Xunit;

namespace RainbowRunner.Tests
{
    public class HighScoreTests
    {
        [Fact]
        public void AHighScoreIsSavedThroughStorageAndLoadedBack()
        {
            string saveHome = Path.Combine(Path.GetTempPath(), "rr-save-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saveHome);
            Guide.SimulateTrialMode = false;
            try
            {
                ToolSet.GAMETYPE = ToolSet.GameType.ARCADE;
                ToolSet.DIFFICULTY = ToolSet.Difficulty.NORMAL;
                ToolSet.SCORE_ACTUAL = 60000000;
                ToolSet.IN1 = 1; ToolSet.IN2 = 2; ToolSet.IN3 = 3;
                ToolSet.DataLoaded = true;

                HighScoreTable table = new HighScoreTable();
                table.CheckHighScore();
                Assert.True(table.inputMode);
                table.SetHighScore();
                table.Update();
                Assert.True(File.Exists(Path.Combine(saveHome, "RainbowRunner", "Rainbow_Runner", "rr_highscores.sav")));

                ToolSet.DataLoaded = false;
                HighScoreTable loaded = new HighScoreTable();
                loaded.LoadHighScores();
                loaded.Update();
                Assert.True(ToolSet.DataLoaded);
                Assert.Equal("60000000", loaded.string_scoreArcade[2][0]);
                Assert.Equal("50000000", loaded.string_scoreArcade[2][1]);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
                if (Directory.Exists(saveHome))
                    Directory.Delete(saveHome, true);
            }
        }
    }
}
