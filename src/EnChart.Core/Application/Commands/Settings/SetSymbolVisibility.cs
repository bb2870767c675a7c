/*
 * Turns a JSON request into a settings call that shows or hides chart symbols: all of them, one by
 * name, or one by numeric code.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Settings;

/// <summary>
/// 기호 표시/숨김 명령
/// </summary>
public record SetSymbolVisibility : CommandBase, ISettingsCommand
{
    [JsonPropertyName("name")]
    public string? Name { get; init; }

    [JsonPropertyName("code")]
    public uint? Code { get; init; }

    [JsonPropertyName("all")]
    public bool? All { get; init; }

    [JsonPropertyName("show")]
    public required bool Show { get; init; }

    [JsonPropertyName("traceMap")]
    public bool? TraceMap { get; init; }

    public override void Execute(IChartContext context)
    {
        // An absent traceMap counts as true.
        var trace = TraceMap ?? true;

        // All wins, then a non-empty name, then code; with none set nothing changes, and a request
        // with both name and code targets only the name.
        if (All == true)
        {
            context.Settings.SetAllSymbolsVisibility(Show, trace);
        }
        else if (!string.IsNullOrEmpty(Name))
        {
            context.Settings.SetSymbolVisibility(Name, Show, trace);
        }
        else if (Code.HasValue)
        {
            context.Settings.SetSymbolVisibility(Code.Value, Show, trace);
        }
    }
}
