/*
 * Describes a symbol drawn at a bearing, with track data (type, speed, course, heading), a width
 * and height, a maximum range and a unit, and builds it as a native chart-layer object in one of
 * three ways. BuildInternal picks by priority. When IsFixedPos is set, the symbol is placed at
 * FixedPosition with the reference-point size and extension style; otherwise a non-zero inherited
 * owner id ties it to that owner; otherwise neither a position nor an owner is given. All three
 * paths share the layer-handle check, the temporary color handle and the non-zero-pointer success
 * test. Printing, hashing, equality and copying cover all fourteen fields after the base members.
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
/// 方位符号
/// </summary>
public record EncBearingSymbol : EncObject
{
    /// <summary>
    /// Passed as symbolName in every branch, and appended to the PrintMembers output without
    /// ToString.
    /// </summary>
    [JsonPropertyName("symbol")]
    public string Symbol { get; set; } = "";

    /// <summary>
    /// Width and Height both start at -1 and are passed unchanged to all three native calls.
    /// </summary>
    [JsonPropertyName("width")]
    public int Width { get; set; } = -1;

    [JsonPropertyName("height")]
    public int Height { get; set; } = -1;

    /// <summary>
    /// Cast to short for the native calls, as are Unit and ReferencePointExt.
    /// </summary>
    [JsonPropertyName("trackType")]
    public TrackType TrackType { get; set; }

    /// <summary>
    /// Speed, Course and Heading go to every branch unchanged.
    /// </summary>
    [JsonPropertyName("speed")]
    public float Speed { get; set; } = 0;

    [JsonPropertyName("course")]
    public float Course { get; set; } = 0;

    [JsonPropertyName("heading")]
    public float Heading { get; set; } = 0;

    /// <summary>
    /// Passed with Unit to all three native calls.
    /// </summary>
    [JsonPropertyName("maxRange")]
    public double MaxRange { get; set; } = 0;

    /// <summary>
    /// It has no initializer, so it starts at the enum's default value.
    /// </summary>
    [JsonPropertyName("unit")]
    public UnitType Unit { get; set; }


    /// <summary>
    /// 方位 是否与位置绑定
    /// </summary>
    [JsonPropertyName("isFixedPos")]
    public bool IsFixedPos { get; set; } = false;

    /// <summary>
    /// 方位
    /// </summary>
    [JsonPropertyName("bearing")]
    public double Bearing { get; set; } = 0;

    /// <summary>
    /// 固定位置
    /// </summary>
    [JsonPropertyName("fixedPosition")]
    public LatLng FixedPosition { get; set; }

    /// <summary>
    /// 参考点大小
    /// </summary>
    [JsonPropertyName("referencePointSize")]
    public int ReferencePointSize { get; set; } = 20;

    /// <summary>
    /// 参考点扩展样式
    /// </summary>
    [JsonPropertyName("referencePointExt")]
    public PointExtStyle ReferencePointExt { get; set; } = PointExtStyle.X;

    /// <summary>
    /// Returns false without any native build call when the layer handle is null or invalid;
    /// otherwise it returns whether the chosen native call gave a non-zero pointer.
    /// </summary>
    protected override bool BuildInternal(IChartLayer layer, out nint outObj)
    {
        outObj = nint.Zero;

        // The cast throws InvalidCastException for a layer that is not an EncLayer.
        LayerHandle layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle is null || layerHandle.IsInvalid)
        {
            return false;
        }

        // Without paint the null color handle is used; the using declaration disposes it after
        // whichever branch runs.
        using var paintHandle = this.paint?.CreateHandle() ?? EnChart.Core.Infrastructure.Native.Handle.ColorInfoHandle.Null;

        // IsFixedPos is tested before the owner id, so a symbol with both set is built at
        // FixedPosition and _owner is not passed. Only this branch passes ReferencePointExt and
        // ReferencePointSize, as ext and extSize; the other two branches ignore them.
        if (IsFixedPos)
        {
            // FixedPosition is split into lon and lat, and Bearing is still passed alongside the
            // position.
            outObj = NativeEncLayerObj.MakeBearingSymbolPosition(
                layer: layerHandle,
                lon: FixedPosition.Lon,
                lat: FixedPosition.Lat,
                bearing: Bearing,
                symbolName: Symbol,
                trackType: (short)TrackType,
                speed: Speed,
                course: Course,
                heading: Heading,
                width: Width,
                height: Height,
                id: ID,
                ext: (short)ReferencePointExt,
                colorHandle: paintHandle,
                show: IsShow,
                selectable: IsSelect,
                extSize: ReferencePointSize,
                maxRange: MaxRange,
                unit: (short)Unit);
        }
        else if (_owner != 0)
        {
            // Reached when IsFixedPos is false and _owner is non-zero; it takes the same arguments
            // as the plain call plus ownerId.
            outObj = NativeEncLayerObj.MakeBearingSymbolOwner(
                layer: layerHandle,
                ownerId: _owner,
                bearing: Bearing,
                symbolName: Symbol,
                trackType: (short)TrackType,
                speed: Speed,
                course: Course,
                heading: Heading,
                width: Width,
                height: Height,
                id: ID,
                colorHandle: paintHandle,
                show: IsShow,
                selectable: IsSelect,
                maxRange: MaxRange,
                unit: (short)Unit);
        }
        else
        {
            // Reached when IsFixedPos is false and _owner is 0: neither a position nor an owner id
            // is passed.
            outObj = NativeEncLayerObj.MakeBearingSymbol(
                layer: layerHandle,
                bearing: Bearing,
                symbolName: Symbol,
                trackType: (short)TrackType,
                speed: Speed,
                course: Course,
                heading: Heading,
                width: Width,
                height: Height,
                id: ID,
                colorHandle: paintHandle,
                show: IsShow,
                selectable: IsSelect,
                maxRange: MaxRange,
                unit: (short)Unit);
        }

        // Success depends only on the pointer from whichever branch ran being non-zero.
        return outObj != nint.Zero;
    }

    #region Overrides

    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append(value: nameof(EncBearingSymbol));
        builder.Append(value: " { ");
        if (this.PrintMembers(builder: builder))
        {
            builder.Append(value: ' ');
        }
        builder.Append(value: '}');
        return builder.ToString();
    }
    /// <summary>
    /// It always returns true. Symbol is appended as a string, so a null Symbol writes nothing
    /// after "Symbol = ", while every other field goes through ToString.
    /// </summary>
    protected override bool PrintMembers(System.Text.StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(value: ", ");
        }
        builder.Append(value: "Symbol = ");
        builder.Append(value: this.Symbol);
        builder.Append(value: ", Width = ");
        builder.Append(value: this.Width.ToString());
        builder.Append(value: ", Height = ");
        builder.Append(value: this.Height.ToString());
        builder.Append(value: ", TrackType = ");
        builder.Append(value: this.TrackType.ToString());
        builder.Append(value: ", Speed = ");
        builder.Append(value: this.Speed.ToString());
        builder.Append(value: ", Course = ");
        builder.Append(value: this.Course.ToString());
        builder.Append(value: ", Heading = ");
        builder.Append(value: this.Heading.ToString());
        builder.Append(value: ", MaxRange = ");
        builder.Append(value: this.MaxRange.ToString());
        builder.Append(value: ", Unit = ");
        builder.Append(value: this.Unit.ToString());
        builder.Append(value: ", IsFixedPos = ");
        builder.Append(value: this.IsFixedPos.ToString());
        builder.Append(value: ", Bearing = ");
        builder.Append(value: this.Bearing.ToString());
        builder.Append(value: ", FixedPosition = ");
        builder.Append(value: this.FixedPosition.ToString());
        builder.Append(value: ", ReferencePointSize = ");
        builder.Append(value: this.ReferencePointSize.ToString());
        builder.Append(value: ", ReferencePointExt = ");
        builder.Append(value: this.ReferencePointExt.ToString());
        return true;
    }
    public override int GetHashCode()
    {
        // Starts from the base hash and folds in the fourteen fields with multiplier -1521134295
        // in a long, then casts to int. The string hash of Symbol is randomized per process, so
        // these values must not be stored or compared across runs.
        long hashCode = base.GetHashCode();
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(this.Symbol);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<int>.Default.GetHashCode(this.Width);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<int>.Default.GetHashCode(this.Height);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<TrackType>.Default.GetHashCode(this.TrackType);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.Speed);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.Course);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<float>.Default.GetHashCode(this.Heading);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<double>.Default.GetHashCode(this.MaxRange);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<UnitType>.Default.GetHashCode(this.Unit);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(this.IsFixedPos);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<double>.Default.GetHashCode(this.Bearing);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<LatLng>.Default.GetHashCode(this.FixedPosition);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<int>.Default.GetHashCode(this.ReferencePointSize);
        hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<PointExtStyle>.Default.GetHashCode(this.ReferencePointExt);
        return (int)hashCode;
    }
    /// <summary>
    /// Reference-equal records match at once. Otherwise base.Equals must succeed before other's
    /// fields are read. Symbol is compared ordinally and null-safely, float fields treat NaN as
    /// equal to NaN, and FixedPosition uses LatLng's own equality.
    /// </summary>
    public virtual bool Equals(EncBearingSymbol? other)
        => (object)this == other || (base.Equals(other)
                             && System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.Symbol, other.Symbol)
                             && System.Collections.Generic.EqualityComparer<int>.Default.Equals(this.Width, other.Width)
                             && System.Collections.Generic.EqualityComparer<int>.Default.Equals(this.Height, other.Height)
                             && System.Collections.Generic.EqualityComparer<TrackType>.Default.Equals(this.TrackType, other.TrackType)
                             && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.Speed, other.Speed)
                             && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.Course, other.Course)
                             && System.Collections.Generic.EqualityComparer<float>.Default.Equals(this.Heading, other.Heading)
                             && System.Collections.Generic.EqualityComparer<double>.Default.Equals(this.MaxRange, other.MaxRange)
                             && System.Collections.Generic.EqualityComparer<UnitType>.Default.Equals(this.Unit, other.Unit)
                             && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(this.IsFixedPos, other.IsFixedPos)
                             && System.Collections.Generic.EqualityComparer<double>.Default.Equals(this.Bearing, other.Bearing)
                             && System.Collections.Generic.EqualityComparer<LatLng>.Default.Equals(this.FixedPosition, other.FixedPosition)
                             && System.Collections.Generic.EqualityComparer<int>.Default.Equals(this.ReferencePointSize, other.ReferencePointSize)
                             && System.Collections.Generic.EqualityComparer<PointExtStyle>.Default.Equals(this.ReferencePointExt, other.ReferencePointExt));
    /// <summary>
    /// This copy constructor is used by with-expressions; after the base copy it assigns all
    /// fourteen fields, so a new field must be added here as well as to PrintMembers, GetHashCode
    /// and Equals.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SetsRequiredMembers]
    protected EncBearingSymbol(EncBearingSymbol original)
        : base(original: original)
    {
        Symbol = original.Symbol;
        Width = original.Width;
        Height = original.Height;
        TrackType = original.TrackType;
        Speed = original.Speed;
        Course = original.Course;
        Heading = original.Heading;
        MaxRange = original.MaxRange;
        Unit = original.Unit;
        IsFixedPos = original.IsFixedPos;
        Bearing = original.Bearing;
        FixedPosition = original.FixedPosition;
        ReferencePointSize = original.ReferencePointSize;
        ReferencePointExt = original.ReferencePointExt;
    }

    #endregion
}
