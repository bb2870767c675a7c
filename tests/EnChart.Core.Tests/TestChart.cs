using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities;
using Xunit;

// The stand-in keeps one last-error state for the process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EnChart.Core.Tests;

/// <summary>A started chart instance on a readable config file, as a host makes one.</summary>
internal static class TestChart
{
    /// <summary>
    /// Written once per process. The process id in the name keeps parallel test processes apart.
    /// </summary>
    public static readonly string ConfigFile = WriteConfig();

    public static ChartContext Start(int width = 640, int height = 480, ICommandSource? source = null)
    {
        var ctx = new ChartContext(ConfigFile, width, height, source);
        ctx.Startup();
        return ctx;
    }

    /// <summary>Runs the command runner until the queued commands are done.</summary>
    public static async Task RunAsync(ChartContext ctx, int milliseconds = 300)
    {
        // The timeout ends the run, so a slow batch needs a larger milliseconds value.
        using var cts = new CancellationTokenSource(milliseconds);
        await ctx.CommandRunner.RunAsync(cts.Token);
    }

    private static string WriteConfig()
    {
        var path = Path.Combine(Path.GetTempPath(), $"enchart-tests-{Environment.ProcessId}.cfg");
        // The content is only a comment line. The file just has to exist and be readable.
        File.WriteAllText(path, "# EnChart test chart\n");
        return path;
    }
}
