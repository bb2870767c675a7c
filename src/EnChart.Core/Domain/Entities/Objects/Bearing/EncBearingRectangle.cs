/*
 * Describes a rectangle given by two bearing-and-distance corners, a rotation angle and a unit,
 * and builds it as a native chart-layer object. BuildInternal resolves the layer handle and makes
 * a temporary color handle. It then passes the corners, unit and rotation, together with the
 * inherited owner id, ID, Order and IsShow, to one native call. The remaining members print, hash,
 * compare and copy the four fields after the base members.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Exceptions;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary>
/// 方位图形: 矩形
/// </summary>
public record EncBearingRectangle : EncObject
{
    /// <summary>
    /// The default bearing 315 and RightBottom's default 135 differ by 180 degrees at the same
    /// distance 10, so the default corners lie on opposite sides of the reference point.
    /// </summary>
    [JsonPropertyName("leftTop")]
    public BearingDistance LeftTop { get; set; } = new BearingDistance(bearing: 315.0, distance: 10.0);

    [JsonPropertyName("rightBottom")]
    public BearingDistance RightBottom { get; set; } = new BearingDistance(bearing: 135.0, distance: 10.0);

    [JsonPropertyName("rotateAngle")]
    public float RotateAngle { get; set; } = 0f;

    /// <summary>
    /// It has no initializer, so it starts at the enum's default value and is cast to short when
    /// built.
    /// </summary>
    [JsonPropertyName("unit")]
    public UnitType Unit { get; set; }


    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = nint.Zero;

        // The cast throws InvalidCastException for a layer that is not an EncLayer; a null or
        // invalid handle returns false with outObj still zero.
        LayerHandle layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle is null || layerHandle.IsInvalid)
        {
            return false;
        }

        // Without paint the null color handle is used; the using declaration disposes the handle
        // when the method returns.
        using var paintHandle = this.paint?.CreateHandle() ?? EnChart.Core.Infrastructure.Native.Handle.ColorInfoHandle.Null;

        outObj = NativeEncLayerObj.MakeRectangleBearingDistance(
            layer: layerHandle,
            ownerId: _owner,
            ltBearing: LeftTop.Bearing,
            ltDistance: LeftTop.Distance,
            rbBearing: RightBottom.Bearing,
            rbDistance: RightBottom.Distance,
            unit: (short)Unit,
            rotation: RotateAngle,
            id: ID,
            order: Order,
            colorHandle: paintHandle,
            show: IsShow);

        return outObj != nint.Zero;
    }

    #region Overrides

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(value: nameof(EncBearingRectangle));
        builder.Append(value: " { ");
        if (this.PrintMembers(builder: builder))
        {
            builder.Append(value: ' ');
        }
        builder.Append(value: '}');
        return builder.ToString();
    }
    /// <summary>
    /// It always returns true, so ToString always adds a space before the closing brace; the comma
    /// is written only when the base printed something.
    /// </summary>
    protected override bool PrintMembers(System.Text.StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(value: ", ");
        }
        builder.Append(value: "LeftTop = ");
        builder.Append(value: this.LeftTop.ToString());
        builder.Append(value: ", RightBottom = ");
        builder.Append(value: this.RightBottom.ToString());
        builder.Append(value: ", RotateAngle = ");
        builder.Append(value: this.RotateAngle.ToString());
        builder.Append(value: ", Unit = ");
        builder.Append(value: this.Unit.ToString());
        return true;
    }
    public override int GetHashCode()
    {
        // Starts from the base hash and folds in each field with multiplier -1521134295 in a long,
        // then casts to int. It covers the same fields as Equals, so equal records hash alike.
        long hashCode = base.GetHashCode();
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<BearingDistance>.Default.GetHashCode(this.LeftTop);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<BearingDistance>.Default.GetHashCode(this.RightBottom);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.RotateAngle);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<UnitType>.Default.GetHashCode(this.Unit);
        return (int)hashCode;
    }
    /// <summary>
    /// Reference-equal records match at once. Otherwise base.Equals must succeed before other's
    /// fields are read, and float comparison treats two NaN rotation angles as equal.
    /// </summary>
    public virtual bool Equals(EncBearingRectangle? other)
        => (object)this == other || (base.Equals(other)
                             && System.Collections.Generic.EqualityComparer<BearingDistance>.Default.Equals(this.LeftTop, other.LeftTop)
                             && System.Collections.Generic.EqualityComparer<BearingDistance>.Default.Equals(this.RightBottom, other.RightBottom)
                             && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.RotateAngle, other.RotateAngle)
                             && System.Collections.Generic.EqualityComparer<UnitType>.Default.Equals(this.Unit, other.Unit));
    /// <summary>
    /// This copy constructor is used by with-expressions: the base copies inherited state, then the
    /// four fields are assigned from original.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected EncBearingRectangle(EncBearingRectangle original)
        : base(original: original)
    {
        LeftTop = original.LeftTop;
        RightBottom = original.RightBottom;
        RotateAngle = original.RotateAngle;
        Unit = original.Unit;
    }

    #endregion
}
