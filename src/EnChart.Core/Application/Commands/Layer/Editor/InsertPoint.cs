/*
 * Adds a point to a layer's running edit session, using the editor an earlier begin left in the
 * context rather than creating one.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;

namespace EnChart.Core.Application.Commands.Layer.Editor;

    public record InsertPoint : CommandBase
    {
        public InsertPoint()
        {
        }

        [SetsRequiredMembers]
        protected InsertPoint(InsertPoint original) : base(original)
        {
            LayerId = original.LayerId;
            Point = original.Point;
        }
        
        [JsonPropertyName("layerId")]
        public required uint LayerId { get; init; }
        
        [JsonPropertyName("point")]
        public required ScreenPoint Point { get; init; }

        public override void Execute(IChartContext context)
        {
            var editor = context.GetEditor(LayerId);
            // Unlike RemovePoint, a missing editor or a rejected point is an error here, raised as
            // InvalidOperationException; the editor stays registered either way.
            if (editor == null)
            {
                throw new InvalidOperationException($"No active editor for layer: {LayerId}");
            }

            if (!editor.InsertPoint(Point))
            {
                throw new InvalidOperationException("Failed to insert point");
            }
        }
    }
