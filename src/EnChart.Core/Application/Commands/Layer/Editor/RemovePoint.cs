/*
 * Removes a point from a layer's active edit session through the editor held by the context.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Editor
{
    public record RemovePoint : CommandBase
    {
        public RemovePoint()
        {
        }

        [SetsRequiredMembers]
        protected RemovePoint(RemovePoint original) : base(original)
        {
            LayerId = original.LayerId;
        }

        [JsonPropertyName("layerId")]
        public required uint LayerId { get; init; }

        public override void Execute(IChartContext context)
        {
            IChartLayerEditor? editor = context.GetEditor(LayerId);
            if (editor == null)
            {
                // No editor means nothing to edit, so the command does nothing instead of throwing
                // as InsertPoint does.
                return;
            }

            editor.RemovePoint();
        }
    }
}
