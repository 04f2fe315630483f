using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCaseOrderer("RainbowRunner.Tests.TestOrder", "RainbowRunner.Tests")]

namespace RainbowRunner.Tests
{
    /// <summary>
    /// The tests share one game: the start comes first, as the game starts, and the exit last,
    /// since it ends the game; the rest run in the order they are written.
    /// </summary>
    public class TestOrder : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            // Ranks put the start at 0, the exit at 2 and all else at 1; metadata tokens then keep
            // declaration order, and the stable sort keeps one method's cases in discovery order.
            return testCases.OrderBy(t => t.TestMethod.Method.Name == nameof(GameTests.StartShowsTheLogoThenPressStartBeginsWithMusic) ? 0
                    : t.TestMethod.Method.Name == nameof(GameTests.ExitFromTheMainMenuEndsTheGame) ? 2 : 1)
                .ThenBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken);
        }
    }
}
