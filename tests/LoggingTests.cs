/*
 * Checks that DebugHelper's log level decides which messages reach the console, and that
 * out-of-range levels are refused. Console output and error are captured in StringWriters while
 * messages are logged at the Error and Normal levels. The finally block restores both streams and
 * resets the level to Max, so later tests write to the real console with every level enabled.
 */
using System;
using System.IO;
using Xunit;

// Logging with levels, through DebugHelper's own calls.
public class LoggingTests
{
    [Fact]
    public void LevelFiltersWhatReachesTheConsoleAndOutOfRangeLevelsAreRefused()
    {
        var (oldOut, oldErr) = (Console.Out, Console.Error);
        var output = new StringWriter();
        var errors = new StringWriter();
        Console.SetOut(output);
        Console.SetError(errors);
        try
        {
            DebugHelper.SetLogLevel((int)DebugHelper.LogLevel.Error);
            DebugHelper.Log("normal-at-error-level");
            DebugHelper.LogWarning("warning-at-error-level");
            DebugHelper.LogError("error-at-error-level");
            // Max + 1 and -1 lie just outside the enum's range; the assert below expects both
            // calls to leave Error as the current level.
            DebugHelper.SetLogLevel((int)DebugHelper.LogLevel.Max + 1);
            DebugHelper.SetLogLevel(-1);
            Assert.Equal(DebugHelper.LogLevel.Error, DebugHelper.CurLevel);
            DebugHelper.SetLogLevel((int)DebugHelper.LogLevel.Normal);
            DebugHelper.Log("normal-at-normal-level");
        }
        finally
        {
            Console.SetOut(oldOut);
            Console.SetError(oldErr);
            DebugHelper.CurLevel = DebugHelper.LogLevel.Max;
        }
        // Both writers are searched for the filtered messages, so it makes no difference which
        // stream they would have gone to.
        string all = output.ToString() + errors;
        Assert.DoesNotContain("normal-at-error-level", all);
        Assert.DoesNotContain("warning-at-error-level", all);
        Assert.Contains("error-at-error-level", errors.ToString());
        Assert.Contains("normal-at-normal-level", output.ToString());
    }
}
