/*
 * Adds a shape read from a local shapelib file to a shape layer of the chart. Execute chooses the
 * target layer by LayerId when one is given. Otherwise it asks the chart context for a layer of
 * the shape type. It then hands the file path, EPSG code and style to that layer, filling unset
 * options with defaults.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using LayerType = EnChart.Core.Shared.Constants.LayerType;
using OverlayConstants = EnChart.Core.Shared.Constants.OverlayConstants;

namespace EnChart.Core.Application.Commands.Layer.Shape;

/// <summary>
/// 创建形状
/// </summary>
public record AddShape : CommandBase
{
    /// <summary>
    /// 图层编号
    /// </summary>
    [JsonPropertyName("layerId")]
    public uint? LayerId { get; init; }

    /// <summary>
    /// 本地shapelib文件路径
    /// </summary>
    [JsonPropertyName("shapeFile")]
    public required string ShapeFile { get; init; }

    /// <summary>
    /// 空间参考系统的标识
    /// </summary>
    [JsonPropertyName("epsg")]
    public string? Epsg { get; init; }

    /// <summary>
    /// 简化容差
    /// <para>
    /// 用于插值算法的简化容差；值越大，插值点越少；默认为5000
    /// </para>
    /// </summary>
    [JsonPropertyName("simplify")]
    public int? Simplify { get; init; }

    /// <summary>
    /// id
    /// </summary>
    [JsonPropertyName("id")]
    public uint? ID { get; init; }

    /// <summary>
    /// 线样式
    /// </summary>
    [JsonPropertyName("color")]
    public EncPaint? Color { get; init; }

    /// <summary>
    /// 是否可见
    /// </summary>
    [JsonPropertyName("isShow")]
    public bool? IsShow { get; init; }

    /// <inheritdoc />
    public override void Execute(IChartContext context)
    {
        EncShapeLayer? layer;
        // The 'as' cast in either branch turns a found layer that is not an EncShapeLayer into
        // null, so a wrong layer type ends in the same error as a missing one.
        if (LayerId is null)
        {
            layer = context.FindLayerByType(LayerType.Shape) as EncShapeLayer;
        }
        else
        {
            layer = context.FindLayer(LayerId.Value) as EncShapeLayer;
        }

        // A missing layer is an error here, not a no-op; the message names the requested id when
        // one was given.
        if (layer is null)
        {
            throw new InvalidOperationException(
                LayerId is not null ? $"Shape layer not found: {LayerId}" : "No Shape layer found in context");
        }

        // Simplify falls back to OverlayConstants.DEFAULT_SIMPLIFY_LEVEL, ID to UInt32.MaxValue
        // and IsShow to true; Epsg and Color are passed on even when null.
        layer.AddShape(ShapeFile, Epsg, Simplify ?? OverlayConstants.DEFAULT_SIMPLIFY_LEVEL, ID ?? UInt32.MaxValue, Color, IsShow ?? true);
    }
}
