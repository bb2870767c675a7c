/*
 * Deletes the object under edit on a layer, then ends the session by releasing the layer's editor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Editor;

    public record Remove : CommandBase
    {
        public Remove()
        {
        }

        [SetsRequiredMembers]
        protected Remove(Remove original) : base(original)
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
                throw new InvalidOperationException($"No active editor for layer: {LayerId}");
            }

            if (!editor.Remove())
            {
                throw new InvalidOperationException("Failed to remove object");
            }

            // Release runs only after a successful Remove; when either check throws, the editor
            // stays registered in the context.
            context.ReleaseEditor(LayerId);
        }
    }
