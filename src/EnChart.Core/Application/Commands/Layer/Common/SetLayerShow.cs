/*
 * Command that sets the visibility flag of a layer found by id, accepting any layer type rather
 * than only EncLayer.
 */
using System;
using System.Text.Json.Serialization;
using EnChart.Core.Application.Interfaces;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Common;

public record SetLayerShow : CommandBase
{
	[JsonPropertyName(name: "layerId")]
	public required uint LayerId { get; init; }

	[JsonPropertyName(name: "isShow")]
	public bool? IsShow { get; init; }

	public override void Execute(IChartContext context)
	{
		var layer = context.FindLayer(this.LayerId);

		if (layer == null)
			throw new InvalidOperationException(message: $"Layer not found: {this.LayerId}");

		// A missing isShow makes the layer visible, so a command carrying only layerId shows it.
		layer.IsShow = this.IsShow ?? true;
	}
}
