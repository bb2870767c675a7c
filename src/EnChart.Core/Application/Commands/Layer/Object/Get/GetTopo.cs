/*
 * Answers a query for an object's topo. It looks up the layer by LayerId, fetches the topo of
 * object Id, and returns it wrapped as an object with a single topo property.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Model;
using System.Text.Json.Serialization;

namespace EnChart.Core.Application.Commands.Layer.Object.Get;

/// <summary>
/// Получает topo объекта.
/// </summary>
public record GetTopo : GetCommandBase
{
    /// <summary>
    /// Gets ID слоя.
    /// </summary>
    [JsonPropertyName("layerId")]
    public required uint LayerId { get; init; }

    /// <summary>
    /// Gets ID объекта.
    /// </summary>
    [JsonPropertyName("id")]
    public required uint Id { get; init; }

    /// <inheritdoc />
    public override object? ExecuteWithResult(IChartContext context)
    {
        var layer = context.FindLayer(LayerId);
        if (layer == null)
            return null;

        var topo = layer.GetObjectTopo(Id);
        // A missing topo gives a null result rather than a wrapper whose topo field is null.
        if (topo == null)
            return null;

        // The wrapper fixes the property name topo in the result sent back to the caller.
        return new { topo };
    }
}
