/*
 * Command that looks up a layer by id in the chart context and asks that layer to remove its
 * objects.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Common;

public record RemoveAllObjects : CommandBase
{
	[JsonPropertyName(name: "layerId")]
	public required uint LayerId { get; init; }

	public override void Execute(IChartContext context)
	{
		// The pattern match rejects a missing layer and a layer that is not an EncLayer with the
		// same exception.
		if (context.FindLayer(this.LayerId) is not EncLayer layer)
			throw new InvalidOperationException(message: $"Layer not found: {this.LayerId}");

		layer.RemoveAllObject();
	}
}
