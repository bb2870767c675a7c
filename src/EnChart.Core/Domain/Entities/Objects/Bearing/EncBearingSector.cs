/*
 * Describes a circular sector positioned by a bearing and distance, with a radius, an optional
 * inner radius, start and sweep angles and a unit, and builds it as a native chart-layer object.
 * BuildInternal checks the layer handle and makes a temporary color handle. It then uses
 * InnerRadius to choose between a solid-sector call and a ring-sector call that takes inner and
 * outer radii. The parameterless constructor leaves the numbers at zero with Unit at UnitType.Km;
 * the other constructor sets every field except InnerRadius. Printing, hashing, equality and
 * copying cover all seven fields after the base members.
 */
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Exceptions;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary>
/// 方位图形: 扇形
/// </summary>
public record EncBearingSector : EncObject
{
    [JsonPropertyName("bearing")]
    public double Bearing { get; set; }

    [JsonPropertyName("distance")]
    public double Distance { get; set; }

    /// <summary>
    /// This is the only radius for a solid sector, and the outer radius once InnerRadius is
    /// positive.
    /// </summary>
    [JsonPropertyName("radius")]
    public float Radius { get; set; }

    /// <summary>
    /// Chooses the native call: zero or negative builds a solid sector and this value is not
    /// passed, while a positive value builds a ring sector.
    /// </summary>
    [JsonPropertyName("innerRadius")]
    public float InnerRadius { get; set; }

    [JsonPropertyName("startAngle")]
    public float StartAngle { get; set; }

    [JsonPropertyName("sweepAngle")]
    public float SweepAngle { get; set; }

    [JsonPropertyName("unit")]
    public UnitType Unit { get; set; } = UnitType.Km;

    /// <summary>
    /// Leaves every numeric property at zero and Unit at UnitType.Km.
    /// </summary>
    public EncBearingSector()
    {
    }

    /// <summary>
    /// InnerRadius is not a parameter and stays 0, so a sector made here builds as a solid sector
    /// until InnerRadius is set above zero.
    /// </summary>
    public EncBearingSector(
        double bearing,
        double distance,
        float radius,
        float startAngle,
        float sweepAngle,
        UnitType unit = UnitType.Km)
    {
        Bearing = bearing;
        Distance = distance;
        Radius = radius;
        StartAngle = startAngle;
        SweepAngle = sweepAngle;
        Unit = unit;
    }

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

        // Without paint the null color handle is used; it is disposed when the method returns,
        // whichever branch ran.
        using var paintHandle = this.paint?.CreateHandle() ?? EnChart.Core.Infrastructure.Native.Handle.ColorInfoHandle.Null;

        // Example: InnerRadius 0 with Radius 5 calls MakeSectorBearingDistance with radius 5,
        // while InnerRadius 2 with Radius 5 calls MakeSector2BearingDistance with radiusInner 2
        // and radiusOuter 5. A NaN InnerRadius fails this test and takes the ring branch.
        if (this.InnerRadius <= 0)
        {
            outObj = NativeEncLayerObj.MakeSectorBearingDistance(
                layer: layerHandle,
                ownerId: _owner,
                bearing: Bearing,
                distance: Distance,
                radius: Radius,
                startAngle: StartAngle,
                sweepAngle: SweepAngle,
                unit: (short)Unit,
                id: ID,
                order: Order,
                colorHandle: paintHandle,
                show: IsShow);
        }
        else
        {
            // Radius is passed as radiusOuter and InnerRadius as radiusInner; all other arguments
            // match the solid call.
            outObj = NativeEncLayerObj.MakeSector2BearingDistance(
                layer: layerHandle,
                ownerId: _owner,
                bearing: Bearing,
                distance: Distance,
                radiusInner: InnerRadius,
                radiusOuter: Radius,
                startAngle: StartAngle,
                sweepAngle: SweepAngle,
                unit: (short)Unit,
                id: ID,
                order: Order,
                colorHandle: paintHandle,
                show: IsShow);
        }

        // Success depends only on the native call returning a non-zero pointer.
        return outObj != nint.Zero;
    }

    #region Overrides

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(value: nameof(EncBearingSector));
        builder.Append(value: " { ");
        if (this.PrintMembers(builder: builder))
        {
            builder.Append(value: ' ');
        }
        builder.Append(value: '}');
        return builder.ToString();
    }
    /// <summary>
    /// It always returns true and lists the seven fields in declaration order after any base
    /// members.
    /// </summary>
    protected override bool PrintMembers(System.Text.StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(value: ", ");
        }
        builder.Append(value: "Bearing = ");
        builder.Append(value: this.Bearing.ToString());
        builder.Append(value: ", Distance = ");
        builder.Append(value: this.Distance.ToString());
        builder.Append(value: ", Radius = ");
        builder.Append(value: this.Radius.ToString());
        builder.Append(value: ", InnerRadius = ");
        builder.Append(value: this.InnerRadius.ToString());
        builder.Append(value: ", StartAngle = ");
        builder.Append(value: this.StartAngle.ToString());
        builder.Append(value: ", SweepAngle = ");
        builder.Append(value: this.SweepAngle.ToString());
        builder.Append(value: ", Unit = ");
        builder.Append(value: this.Unit.ToString());
        return true;
    }
    public override int GetHashCode()
    {
        // Starts from the base hash and folds in the seven fields with multiplier -1521134295 in a
        // long, then casts to int; it must hash exactly the fields Equals compares.
        long hashCode = base.GetHashCode();
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<double>.Default.GetHashCode(this.Bearing);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<double>.Default.GetHashCode(this.Distance);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.Radius);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.InnerRadius);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.StartAngle);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.SweepAngle);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<UnitType>.Default.GetHashCode(this.Unit);
        return (int)hashCode;
    }
    /// <summary>
    /// Reference-equal records match at once. Otherwise base.Equals must succeed before other's
    /// fields are read, and float comparisons treat NaN as equal to NaN.
    /// </summary>
    public virtual bool Equals(EncBearingSector? other)
        => (object)this == other || (base.Equals(other)
                             && System.Collections.Generic.EqualityComparer<double>.Default.Equals(this.Bearing, other.Bearing)
                             && System.Collections.Generic.EqualityComparer<double>.Default.Equals(this.Distance, other.Distance)
                             && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.Radius, other.Radius)
                             && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.InnerRadius, other.InnerRadius)
                             && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.StartAngle, other.StartAngle)
                             && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.SweepAngle, other.SweepAngle)
                             && System.Collections.Generic.EqualityComparer<UnitType>.Default.Equals(this.Unit, other.Unit));
    /// <summary>
    /// This copy constructor is used by with-expressions; after the base copy it assigns all seven
    /// fields, InnerRadius included.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected EncBearingSector(EncBearingSector original)
        : base(original: original)
    {
        Bearing = original.Bearing;
        Distance = original.Distance;
        Radius = original.Radius;
        InnerRadius = original.InnerRadius;
        StartAngle = original.StartAngle;
        SweepAngle = original.SweepAngle;
        Unit = original.Unit;
    }

    #endregion
}
