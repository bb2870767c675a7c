/*
 * Describes one marker placed by a bearing and a distance, with a shape, a size and the base
 * object's paint, and builds it as a single native layer object. BuildInternal checks the layer
 * handle, makes a color handle and passes every setting to one native call. Equality, hashing,
 * printing and the copy constructor cover the same five fields, so they must change together.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary>
/// æ–¹ä½ãƒ»è·é›¢ã§é…ç½®ã™ã‚‹ç‚¹ã‚’è¡¨ã™ã‚ªãƒ–ã‚¸ã‚§ã‚¯ãƒˆ
/// </summary>
public record EncBearingPoint : EncObject
{
    private double _bearing = 0.0;
    private double _distance = 0.0;
    /// <summary>
    /// A new point is a Rect of size 5 in UnitType.M until something else is assigned.
    /// </summary>
    private PointExtStyle _pointType = PointExtStyle.Rect;
    private float _size = 5.0f;
    private UnitType _unit = UnitType.M;
    
    /// <summary>
    /// Gives this concrete type to the record equality checks, so a record of another concrete type
    /// is never equal to this one.
    /// </summary>
    protected override Type EqualityContract => typeof(EncBearingPoint);
    
    /// <summary>æ–¹ä½ã®è§’åº¦ï¼ˆåº¦ï¼‰</summary>
    [JsonPropertyName("bearing")]
    public double Bearing
    {
        get => _bearing;
        set => _bearing = value;
    }

    /// <summary>è·é›¢</summary>
    [JsonPropertyName("distance")]
    public double Distance
    {
        get => _distance;
        set => _distance = value;
    }
    
    /// <summary>ãƒã‚¤ãƒ³ãƒˆã®ã‚¹ã‚¿ã‚¤ãƒ«ï¼ˆå½¢çŠ¶ï¼‰</summary>
    [JsonPropertyName("pointType")]
    public PointExtStyle PointType
    {
        get => _pointType;
        set => _pointType = value;
    }
    
    /// <summary>ãƒã‚¤ãƒ³ãƒˆã®ã‚µã‚¤ã‚ºï¼ˆãƒ‰ãƒƒãƒˆå¹…ã§æŒ‡å®šã€æ–‡å­—åˆ—æç”»æ™‚ã¯ãƒ•ã‚©ãƒ³ãƒˆã‚µã‚¤ã‚ºã¨ãªã‚‹ï¼‰</summary>
    [JsonPropertyName("size")]
    public float Size
    {
        get => _size;
        set => _size = value;
    }
    
    /// <summary>è·é›¢ã®å˜ä½</summary>
    [JsonPropertyName("unit")]
    public UnitType Unit
    {
        get => _unit;
        set => _unit = value;
    }
    
    /// <summary>
    /// EncBearingPointã‚¯ãƒ©ã‚¹ã®æ–°ã—ã„ã‚¤ãƒ³ã‚¹ã‚¿ãƒ³ã‚¹ã‚’åˆæœŸåŒ–ã—ã¾ã™
    /// </summary>
    public EncBearingPoint()
    {
    }

    /// <summary>
    /// The shape is not a parameter, so points made here stay Rect until PointType is set.
    /// </summary>
    public EncBearingPoint(double bearing, double distance, float size = 5, UnitType unit = UnitType.M)
    {
        this.Bearing = bearing;
        this.Distance = distance;
        this.Size = size;
        this.Unit = unit;
    }
    
    /// <summary>
    /// Returns false with outObj as IntPtr.Zero if the layer handle is null or invalid. A layer
    /// that is not an EncLayer makes the cast throw.
    /// </summary>
    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid)
        {
            return false;
        }
        // With no paint, ColorInfoHandle.Null is passed. The handle is disposed on return, after
        // the native call.
        using var colorInfo = paint?.CreateHandle() ?? ColorInfoHandle.Null;
        // The argument order differs from the properties: unit comes before ID and Order, and
        // shape and size come after. Both enums go across as short values.
        outObj = NativeEncLayerObj.MakePointBearingDistance(layerHandle, _owner, this.Bearing, this.Distance, (short)this.Unit, this.ID, this.Order, (short)this.PointType, this.Size, colorInfo, this.IsShow);
        return outObj != IntPtr.Zero;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("EncBearingPoint");
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        // Base members are written first, with a comma only if the base wrote any. Size and
        // distances use current-culture formatting.
        if (base.PrintMembers(builder)) builder.Append(", ");
        builder.Append("Bearing = "); builder.Append(this.Bearing.ToString());
        builder.Append(", Distance = "); builder.Append(this.Distance.ToString());
        builder.Append(", PointType = "); builder.Append(this.PointType.ToString());
        builder.Append(", Size = "); builder.Append(this.Size.ToString());
        builder.Append(", Unit = "); builder.Append(this.Unit.ToString());
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Combines the five fields in declaration order, each step multiplying by -1521134295 and
        // adding the next field's hash.
        return ((((base.GetHashCode() * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_bearing)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_distance)) * -1521134295 + EqualityComparer<PointExtStyle>.Default.GetHashCode(_pointType)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(_size)) * -1521134295 + EqualityComparer<UnitType>.Default.GetHashCode(_unit);
    }

    /// <inheritdoc />
    public virtual bool Equals(EncBearingPoint? other)
    {
        // Sizes compare as exact floats, and NaN equals NaN under the default comparer.
        return (object)this == other || (base.Equals(other) && EqualityComparer<double>.Default.Equals(_bearing, other._bearing) && EqualityComparer<double>.Default.Equals(_distance, other._distance) && EqualityComparer<PointExtStyle>.Default.Equals(_pointType, other._pointType) && EqualityComparer<float>.Default.Equals(_size, other._size) && EqualityComparer<UnitType>.Default.Equals(_unit, other._unit));
    }
    
    /// <summary>
    /// Copies the base state, then each field; used by with-expressions.
    /// </summary>
    [SetsRequiredMembers]
    protected EncBearingPoint(EncBearingPoint original): base(original) {
        _bearing = original._bearing;
        _distance = original._distance;
        _pointType = original._pointType;
        _size = original._size;
        _unit = original._unit;
    }
}
