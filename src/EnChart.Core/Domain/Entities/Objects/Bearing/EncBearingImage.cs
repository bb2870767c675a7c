/*
 * Describes one image placed on a chart by a bearing and a distance, and turns that description
 * into a native layer object. The properties hold the placement data under JSON names.
 * BuildInternal reads them and makes one native call against the layer's handle. Equality,
 * hashing, printing and the copy constructor each list the same six fields, so a new field has to
 * be added to all four.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.Json.Serialization;
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Objects.Bearing;

/// <summary>
/// åº•å›³ç”»åƒã‚’æ–¹ä½ãƒ»è·é›¢ã§é…ç½®ã™ã‚‹ã‚ªãƒ–ã‚¸ã‚§ã‚¯ãƒˆ
/// </summary>
public record EncBearingImage : EncObject
{
    private string _image = "";
    private double _bearing = 0.0;
    private double _distance = 0.0;
    /// <summary>
    /// Width and Height start at -1 and neither constructor sets them, so -1 reaches the native
    /// call unless a caller assigns them.
    /// </summary>
    private int _width = -1;
    private int _height = -1;
    private UnitType _unit = UnitType.M;
    
    /// <summary>
    /// Gives this concrete type to the record equality checks, so records of different concrete
    /// types do not compare equal even when their fields match.
    /// </summary>
    protected override Type EqualityContract => typeof(EncBearingImage);

    /// <summary>ç”»åƒãƒ‘ã‚¹</summary>
    [JsonPropertyName("image")]
    public string Image
    {
        get => _image;
        set => _image = value;
    }

    /// <summary>æ–¹ä½ï¼ˆåº¦ï¼‰</summary>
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

    /// <summary>å¹…ï¼ˆãƒ”ã‚¯ã‚»ãƒ«ï¼‰</summary>
    [JsonPropertyName("width")]
    public int Width
    {
        get => _width;
        set => _width = value;
    }

    /// <summary>é«˜ã•ï¼ˆãƒ”ã‚¯ã‚»ãƒ«ï¼‰</summary>
    [JsonPropertyName("height")]
    public int Height
    {
        get => _height;
        set => _height = value;
    }
    
    /// <summary>è·é›¢ã®å˜ä½</summary>
    [JsonPropertyName("unit")]
    public UnitType Unit
    {
        get => _unit;
        set => _unit = value;
    }
    
    public EncBearingImage()
    {
    }
    
    /// <summary>
    /// Sets only the placement values; Width and Height keep -1 and the unit defaults to
    /// UnitType.M.
    /// </summary>
    public EncBearingImage(string image, double bearing, double distance, UnitType unit = UnitType.M)
    {
        this.Image = image;
        this.Bearing = bearing;
        this.Distance = distance;
        this.Unit = unit;
    }

    /// <summary>
    /// Returns false and leaves outObj as IntPtr.Zero when the layer has no usable native handle.
    /// Otherwise it returns whether the native call gave a non-zero object. The cast throws
    /// InvalidCastException for any layer that is not an EncLayer.
    /// </summary>
    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid)
        {
            return false;
        }
        // The unit is passed as a short, so the native side receives the enum's numeric value.
        outObj = NativeEncLayerObj.MakeImageBearingDistance(layerHandle, _owner, this.Image, this.Bearing, this.Distance, (short)this.Unit, this.Width, this.Height, this.ID, this.Order, this.IsShow);
        return outObj != IntPtr.Zero;
    }
    
    /// <inheritdoc />
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("EncBearingImage");
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        // A separator is added only when the base printed members. Numbers format with the current
        // culture, so a bearing of 12.5 can print as 12,5.
        if (base.PrintMembers(builder)) builder.Append(", ");
        builder.Append("Image = "); builder.Append(this.Image);
        builder.Append(", Bearing = "); builder.Append(this.Bearing.ToString());
        builder.Append(", Distance = "); builder.Append(this.Distance.ToString());
        builder.Append(", Width = "); builder.Append(this.Width.ToString());
        builder.Append(", Height = "); builder.Append(this.Height.ToString());
        builder.Append(", Unit = "); builder.Append(this.Unit.ToString());
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Folds in each field in declaration order by multiplying the running value by -1521134295
        // and adding the field's hash, so equal records give equal hashes.
        return (((((base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_image)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_bearing)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_distance)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(_width)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(_height)) * -1521134295 + EqualityComparer<UnitType>.Default.GetHashCode(_unit);
    }

    /// <inheritdoc />
    public virtual bool Equals(EncBearingImage? other)
    {
        // double comparison goes through double.Equals, so two NaN bearings count as equal.
        return (object)this == other || (base.Equals(other) && EqualityComparer<string>.Default.Equals(_image, other._image) && EqualityComparer<double>.Default.Equals(_bearing, other._bearing) && EqualityComparer<double>.Default.Equals(_distance, other._distance) && EqualityComparer<int>.Default.Equals(_width, other._width) && EqualityComparer<int>.Default.Equals(_height, other._height) && EqualityComparer<UnitType>.Default.Equals(_unit, other._unit));
    }
    
    /// <summary>
    /// Used by with-expressions: base state is copied first, then each field here.
    /// </summary>
    [SetsRequiredMembers]
    protected EncBearingImage(EncBearingImage original): base(original) {
        _image = original._image;
        _bearing = original._bearing;
        _distance = original._distance;
        _width = original._width;
        _height = original._height;
        _unit = original._unit;
    }
}
