/*
 * Command that turns blinking on or off for one object on an EncLayer, choosing the layer's set or
 * unset call from the enabled flag.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Common;

public record SetObjectBlink : CommandBase
{
	[JsonPropertyName(name: "layerId")]
	public required uint LayerId { get; init; }

	[JsonPropertyName(name: "objectId")]
	public required uint ObjectId { get; init; }

	[JsonPropertyName(name: "isEnabled")]
	public bool? IsEnabled { get; init; }

	[JsonPropertyName(name: "dueTime")]
	public uint? DueTime { get; init; }

	[JsonPropertyName(name: "alpha")]
	public double? Alpha { get; init; }

	public override void Execute(IChartContext context)
	{
		// A layer that is not an EncLayer is rejected in the same way as a missing one.
		if (context.FindLayer(this.LayerId) is not EncLayer layer)
			throw new InvalidOperationException(message: $"Layer not found: {this.LayerId}");

		// A missing isEnabled counts as enabled. When enabling, an absent dueTime becomes 10 and
		// an absent alpha becomes 0. When disabling, DueTime and Alpha are ignored.
		if (this.IsEnabled ?? true)
			layer.SetObjectBlink(id: this.ObjectId, dueTime: this.DueTime ?? 10, alpha: this.Alpha ?? 0);
		else
			layer.UnsetObjectBlink(id: this.ObjectId);
	}
}
