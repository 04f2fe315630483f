using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Rainbow_Runner;
using Xunit;
using static RainbowRunner.Tests.TheGame;

namespace RainbowRunner.Tests
{
    /// <summary>The jobs of the game, each from the start as a player with a gamepad reaches it.</summary>
    public partial class GameTests
    {
        [Fact]
        public void StartShowsTheLogoThenPressStartBeginsWithMusic()
        {
            Play(StartScript());
        }

        static IEnumerable<int> StartScript()
        {
            Menu menu = TheGame.Menu;
            foreach (int f in Until(() => Field<bool>(menu, "pressStartDraw") && Field<int>(menu, "pressStartDelay") == 0, 900, "press start")) yield return f;
            Assert.False(Field<bool>(menu, "gameBegun"));
            foreach (int f in Press(Button.Start)) yield return f;
            Assert.True(Field<bool>(menu, "gameBegun"));
            Assert.Equal(0, SoundManager.bGmIndex);
            Assert.True(SoundManager.bgm.IsPlaying);
            foreach (int f in Until(() => Field<bool>(menu, "canSelect"), 900, "the main menu")) yield return f;
        }
    }
}
