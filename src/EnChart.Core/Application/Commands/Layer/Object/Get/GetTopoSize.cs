using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;

namespace EnChart.Core.Application.Commands.Layer.Object.Get;

/// <summary>
/// Получает размер topo объекта.
/// </summary>
public record GetTopoSize : GetCommandBase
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
        // An unknown layer yields null rather than a size.
        if (layer == null)
            return null;

        // No existence check for the object here, so whatever GetObjectTopoSize returns for an
        // unknown id is passed on as the size.
        uint size = layer.GetObjectTopoSize(Id);
        return new { size };
    }
}
