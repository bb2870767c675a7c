/*
 * Starts a new object on a layer. It creates the editor for LayerId, builds optional paint from
 * the colour strings, and calls Begin with defaults filled in. If Begin returns 0 or throws, the
 * editor is released. Otherwise it stays held under LayerId for the Move, Select and End commands,
 * which fetch it with GetEditor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Layer.Editor;

public record BeginNew : CommandBase
{
    public BeginNew()
    {
    }

    [SetsRequiredMembers]
    protected BeginNew(BeginNew original) : base(original)
    {
        LayerId = original.LayerId;
        ID = original.ID;
        ObjectType = original.ObjectType;
        Point = original.Point;
        LineColor = original.LineColor;
        FillColor = original.FillColor;
    }
    
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }
    
    [JsonPropertyName("id")]
    public ulong? ID { get; init; }

    [JsonPropertyName("objectType")]
    public ObjType? ObjectType { get; init; }
    
    [JsonPropertyName("point")]
    public ScreenPoint Point { get; init; }
    
    [JsonPropertyName("lineColor")]
    public string LineColor { get; init; }

    [JsonPropertyName("fillColor")]
    public string FillColor { get; init; }

    public override void Execute(IChartContext context)
    {
        // Get editor
        var editor = context.CreateEditor(LayerId);
        // With no editor for the layer, the command silently does nothing.
        if (editor == null)
        {
            return;
        }

        EncPaint? paint = null;
        // Paint stays null unless at least one colour is non-empty; an empty colour leaves that
        // EncPaint field unassigned.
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
            // uint.MaxValue widens to ulong, so an omitted ID is passed as 4294967295.
            var id = ID ?? uint.MaxValue;
            var objectType = ObjectType ?? EnChart.Core.Shared.Constants.ObjType.Point;

            var rc = editor.Begin(Point, objectType, paint, id);
            if (rc == 0)
            {
                context.ReleaseEditor(LayerId);
            }
        }
        catch (Exception)
        {
            // Cleanup on error
            try { context.ReleaseEditor(LayerId); } catch { }
            throw;
        }
    }
}
