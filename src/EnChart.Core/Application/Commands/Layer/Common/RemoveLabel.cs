/*
 * Removes a label owned by OwnerId from the EncLayer found by LayerId; a null lookup or a layer of
 * another type throws InvalidOperationException.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Common;

public record RemoveLabel : CommandBase
{
	[JsonPropertyName(name: "layerId")]
	public required uint LayerId { get; init; }

	[JsonPropertyName(name: "ownerId")]
	public required uint OwnerId { get; init; }

	[JsonPropertyName(name: "order")]
	public int? Order { get; init; }

	[JsonPropertyName(name: "index")]
	public int? Index { get; init; }

	public override void Execute(IChartContext context)
	{
		if (context.FindLayer(this.LayerId) is not EncLayer layer)
			throw new InvalidOperationException(message: $"Layer not found: {this.LayerId}");

		// Either optional value left out is passed as -1; for example, a payload with only ownerId
		// calls RemoveLabel(ownerId, -1, -1).
		layer.RemoveLabel(ownerId: this.OwnerId, order: this.Order ?? -1, index: this.Index ?? -1);
	}
}
