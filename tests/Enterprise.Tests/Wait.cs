using System;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Waits for what the app finishes off the test's thread (an async-void load, a command, the app's
    /// thread). A condition read while the app is changing a list is read again.
    /// </summary>
    public static class Wait
    {
        public static void Until(Func<bool> condition, int milliseconds = 30000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!Holds(condition) && DateTime.Now < end)
                Thread.Sleep(20);
            Assert.True(Holds(condition), "timed out");
        }

        public static async Task UntilAsync(Func<bool> condition, int milliseconds = 30000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!Holds(condition) && DateTime.Now < end)
                await Task.Delay(20);
            Assert.True(Holds(condition), "timed out");
        }

        static bool Holds(Func<bool> condition)
        {
            try { return condition(); } catch (InvalidOperationException) { return false; }
        }
    }
}
