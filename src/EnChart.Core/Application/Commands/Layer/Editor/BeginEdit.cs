/*
 * Starts editing one object on a layer. It asks the context to create that layer's editor, builds
 * optional paint from the colour strings and calls Begin. The editor stays registered only when
 * Begin returns nonzero.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Layer.Editor;

public record BeginEdit : CommandBase
{
    public BeginEdit()
    {
    }

    /// <summary>
    /// SetsRequiredMembers lets this record copy constructor satisfy the required properties, so
    /// each property must be copied here.
    /// </summary>
    [SetsRequiredMembers]
    protected BeginEdit(BeginEdit original) : base(original)
    {
        LayerId = original.LayerId;
        ObjectId = original.ObjectId;
        Point = original.Point;
        LineColor = original.LineColor;
        FillColor = original.FillColor;
    }

    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    [JsonPropertyName("objectId")]
    public required ulong ObjectId { get; init; }

    [JsonPropertyName("point")]
    public required ScreenPoint Point { get; init; }

    [JsonPropertyName("lineColor")]
    public string LineColor { get; init; }

    [JsonPropertyName("fillColor")]
    public string FillColor { get; init; }

    public override void Execute(IChartContext context)
    {
        // Get editor
        var editor = context.CreateEditor(LayerId);
        if (editor == null)
        {
            return;
        }

        // Paint stays null when both colours are empty; otherwise it carries only the non-empty
        // ones.
        EncPaint? paint = null;
        if (!string.IsNullOrEmpty(LineColor) || !string.IsNullOrEmpty(FillColor))
        {
            paint = new EncPaint();
            if (!string.IsNullOrEmpty(LineColor))
            {
                paint.LineColor = LineColor;
            }
            
            if (!string.IsNullOrEmpty(FillColor))
            {
                paint.FillColor = FillColor;
            }
        }

        try
        {
            var rc = editor.Begin(ObjectId, Point, paint);
            // Zero means the session did not start, so the editor is released; any other value
            // leaves it registered for InsertPoint, RemovePoint and Remove.
            if (rc == 0)
            {
                context.ReleaseEditor(LayerId);
            }
        }
        catch (Exception)
        {
            // Cleanup on error
            try { context.ReleaseEditor(LayerId); } catch { }
        }
    }
}
