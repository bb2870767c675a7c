/*
 * Finishes the current edit on a layer by calling End on the editor already held for LayerId, then
 * releases that editor. A missing editor is ignored.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Editor;
    public record End : CommandBase
{
    public End()
    {
    }

    [SetsRequiredMembers]
    protected End(End original) : base(original)
    {
        LayerId = original.LayerId;
    }
    
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    public override void Execute(IChartContext context)
    {
        var editor = context.GetEditor(LayerId);
        if (editor == null)
        {
            return;
        }

        try
        {
            editor.End();
        }
        finally
        {
            // Release runs even if End throws. Release errors are swallowed so they never replace
            // End's exception.
            try
            {
                context.ReleaseEditor(LayerId);
            }
            catch (Exception) { /* Ignore cleanup errors */ }
        }
    }
}
