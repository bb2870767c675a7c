using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Ownship;

/// <summary>
/// Adds a ownship.
/// </summary>
public record AddOwnship : CommandBase
{
    /// <summary>
    /// Gets or initializes the ID of the layer to which this command should be applied. Optional.
    /// </summary>
    /// <remarks>If this parameter is unspecified, the first Ownship layer will be automatically selected.</remarks>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    /// <summary>
    /// Gets or initializes the ownship symbol.
    /// </summary>
    /// <remarks>
    /// <para>Default: Default symbol with a ship shape.</para>
    /// <para>It is possible to replace the symbol with another type at runtime.</para>
    /// </remarks>
    [JsonPropertyName("symbol")]
    public required string Symbol { get; init; }

    /// <summary>
    /// Gets or initializes the position.
    /// </summary>
    [JsonPropertyName("position")]
    public required LatLng Position { get; init; }

    /// <summary>
    /// Gets or initializes the speed.
    /// </summary>
    /// <remarks>Default: 0</remarks>
    [JsonPropertyName("speed")]
    public float? Speed { get; init; }

    /// <summary>
    /// Gets or initializes the course.
    /// </summary>
    /// <remarks>Default: 0</remarks>
    [JsonPropertyName("course")]
    public float? Course { get; init; }

    /// <summary>
    /// Gets or initializes the heading.
    /// </summary>
    /// <remarks>Default: 0</remarks>
    [JsonPropertyName("heading")]
    public float? Heading { get; init; }

    /// <summary>
    /// Gets or initializes the center offset of the symbol.
    /// </summary>
    /// <remarks>Default: Symbol center</remarks>
    [JsonPropertyName("centerOffset")]
    public ScreenOffset? CenterOffset { get; init; }

    /// <summary>
    /// Gets or initializes the ID of the ownship.
    /// </summary>
    [JsonPropertyName("id")]
    public ulong? ID { get; init; }

    /// <summary>
    /// Gets or initializes the Name of the ownship.
    /// </summary>
    [JsonPropertyName("name")]
    public string? Name { get; init; }

    /// <summary>
    /// Gets or initializes the whether this object is shown or not.
    /// </summary>
    /// <remarks>Default: True</remarks>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    /// <summary>
    /// Gets or initializes the whether this object is selectable or not.
    /// </summary>
    /// <remarks>Default: True</remarks>
    [JsonPropertyName("isSelectable")]
    public bool? IsSelectable { get; init; }

    /// <summary>
    /// Gets or initializes the whether this object is rotatable or not.
    /// </summary>
    /// <remarks>Default: True</remarks>
    [JsonPropertyName("isRotatable")]
    public bool? IsRotatable { get; init; }

    /// <summary>
    /// Executes the command using the Layer API.
    /// </summary>
    /// <param name="context">The EnChart context.</param>
    public override void Execute(IChartContext context)
    {
        // The as cast yields null when a layer is found but is not an ownship layer, so a
        // wrong-type ID fails the same way as a missing one. When LayerId is set there is no
        // fallback to the first Ownship layer.
        var layer = LayerId.HasValue
            ? context.FindLayer((uint)LayerId) as EncOwnshipLayer
            : context.FindLayerByType(LayerType.Ownship) as EncOwnshipLayer;

        if (layer == null)
        {
            // The message depends on which lookup ran, so an explicit ID that cannot be resolved
            // is reported with that ID rather than as no layer at all.
            throw new InvalidOperationException(LayerId.HasValue
                ? $"Ownship layer not found: {LayerId}"
                : "No Ownship layer found in context");
        }

        // Each unset optional value falls back to the default its remarks document: speed, course
        // and heading 0, an empty name, and shown, selectable and rotatable true. An unset ID
        // becomes uint.MaxValue, and a null CenterOffset is passed through unchanged.
        layer.AddOwnship(Symbol, Position, Speed ?? 0f, Course ?? 0f, Heading ?? 0f, CenterOffset,
            ID ?? uint.MaxValue, Name ?? "", IsShow ?? true, IsSelectable ?? true, IsRotatable ?? true);
    }
}
