/*
 * Describes a straight line whose two ends are each given as a bearing and a distance, with
 * optional arrowheads, and builds it as a native layer object. BuildInternal first creates the
 * line, using a color handle made from the base object's paint. Only if that succeeds and an arrow
 * flag is set does it decorate the line in a second native call. Equality, hashing, printing and
 * the copy constructor each cover all nine fields, so a new field must be added in every one of
 * them.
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
/// æ–¹ä½ãƒ»è·é›¢ã§é…ç½®ã™ã‚‹ç›´ç·šã‚’è¡¨ã™ã‚ªãƒ–ã‚¸ã‚§ã‚¯ãƒˆ
/// </summary>
public record EncBearingLine : EncObject
{
    private double _startBearing = 0.0;
    private double _endBearing = 0.0;
    private double _startDistance = 0.0;
    private double _endDistance = 0.0;
    private UnitType _unit = UnitType.M;
    /// <summary>
    /// A new line has no arrowheads, unfilled heads and a head size of 8; none of these matter
    /// until an arrow flag is set.
    /// </summary>
    private bool _isArrowFilled = false;
    private bool _isStartArrow = false;
    private bool _isEndArrow = false;
    private float _arrowHeadSize = 8.0f;

    /// <summary>
    /// Gives this concrete type to the record equality checks, so records of different concrete
    /// types never compare equal here.
    /// </summary>
    protected override Type EqualityContract => typeof(EncBearingLine);
    
    /// <summary>é–‹å§‹æ–¹ä½ã®è§’åº¦ï¼ˆåº¦ï¼‰</summary>
    [JsonPropertyName("startBearing")]
    public double StartBearing
    {
        get => _startBearing;
        set => _startBearing = value;
    }

    /// <summary>çµ‚äº†æ–¹ä½ã®è§’åº¦ï¼ˆåº¦ï¼‰</summary>
    [JsonPropertyName("endBearing")]
    public double EndBearing
    {
        get => _endBearing;
        set => _endBearing = value;
    }
    
    /// <summary>é–‹å§‹è·é›¢ï¼ˆãƒ¡ãƒ¼ãƒˆãƒ«ï¼‰</summary>
    [JsonPropertyName("startDistance")]
    public double StartDistance
    {
        get => _startDistance;
        set => _startDistance = value;
    }
    
    /// <summary>çµ‚äº†è·é›¢ï¼ˆãƒ¡ãƒ¼ãƒˆãƒ«ï¼‰</summary>
    [JsonPropertyName("endDistance")]
    public double EndDistance
    {
        get => _endDistance;
        set => _endDistance = value;
    }
    
    /// <summary>è·é›¢ã®å˜ä½</summary>
    [JsonPropertyName("unit")]
    public UnitType Unit
    {
        get => _unit;
        set => _unit = value;
    }
    
    /// <summary>çŸ¢å°ã‚’å¡—ã‚Šã¤ã¶ã™ã‹ã©ã†ã‹</summary>
    [JsonPropertyName("isArrowFilled")]
    public bool IsArrowFilled
    {
        get => _isArrowFilled;
        set => _isArrowFilled = value;
    }
    
    /// <summary>é–‹å§‹ç‚¹ã«çŸ¢å°ã‚’è¡¨ç¤ºã™ã‚‹ã‹ã©ã†ã‹</summary>
    [JsonPropertyName("isStartArrow")]
    public bool IsStartArrow
    {
        get => _isStartArrow;
        set => _isStartArrow = value;
    }
    
    /// <summary>çµ‚ç‚¹ã«çŸ¢å°ã‚’è¡¨ç¤ºã™ã‚‹ã‹ã©ã†ã‹</summary>
    [JsonPropertyName("isEndArrow")]
    public bool IsEndArrow
    {
        get => _isEndArrow;
        set => _isEndArrow = value;
    }
    
    /// <summary>çŸ¢å°é ­ã®ã‚µã‚¤ã‚º</summary>
    [JsonPropertyName("arrowHeadSize")]
    public float ArrowHeadSize
    {
        get => _arrowHeadSize;
        set => _arrowHeadSize = value;
    }
    
    public EncBearingLine()
    {
    }

    /// <summary>
    /// The parameters come in start-then-end pairs (bearing, distance), which is not the field
    /// order. The arrow settings keep their defaults.
    /// </summary>
    public EncBearingLine(double startBearing, double startDistance, double endBearing, double endDistance, UnitType unit = UnitType.M)
    {
        this.StartBearing = startBearing;
        this.StartDistance = startDistance;
        this.EndBearing = endBearing;
        this.EndDistance = endDistance;
        this.Unit = unit;
    }

    /// <summary>
    /// Returns false with outObj left as IntPtr.Zero when the layer handle is null or invalid. The
    /// cast throws InvalidCastException if the layer is not an EncLayer.
    /// </summary>
    protected override bool BuildInternal(IChartLayer layer, out IntPtr outObj)
    {
        outObj = IntPtr.Zero;
        var layerHandle = ((EncLayer)layer).GetNativeHandle();
        if (layerHandle == null || layerHandle.IsInvalid)
        {
            return false;
        }
        // With no paint, ColorInfoHandle.Null is passed instead. The handle is disposed when the
        // method returns, after both native calls.
        using var colorInfo = paint?.CreateHandle() ?? ColorInfoHandle.Null;
        // Arguments follow the constructor's pair order, and the unit is passed as its numeric
        // value in a short.
        outObj = NativeEncLayerObj.MakeLineBearingDistance2(layerHandle, _owner, this.StartBearing, this.StartDistance, this.EndBearing, this.EndDistance, (short)this.Unit, this.ID, this.Order, colorInfo, this.IsShow);
        // The arrow call is skipped when creation failed or neither end wants an arrow. For
        // example, IsStartArrow and IsEndArrow both false with ArrowHeadSize 12 makes no arrow
        // call, so size and fill alone change nothing.
        if (outObj != IntPtr.Zero && (this.IsStartArrow || this.IsEndArrow))
        {
            NativeEncLayerObj.SetArrowLine(outObj, this.ArrowHeadSize, this.IsArrowFilled, this.IsStartArrow, this.IsEndArrow, this.IsShow);
        }
        // Success reflects only whether the line was created; nothing from the arrow call feeds
        // into it.
        return outObj != IntPtr.Zero;
    }
    
    /// <inheritdoc />
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("EncBearingLine");
        sb.Append(" { ");
        if (PrintMembers(sb))
            sb.Append(' ');
        sb.Append('}');
        return sb.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        // Base members print first, followed by a comma only if the base wrote something. Values
        // format with the current culture.
        if (base.PrintMembers(builder)) builder.Append(", ");
        builder.Append("StartBearing = "); builder.Append(this.StartBearing.ToString());
        builder.Append(", EndBearing = "); builder.Append(this.EndBearing.ToString());
        builder.Append(", StartDistance = "); builder.Append(this.StartDistance.ToString());
        builder.Append(", EndDistance = "); builder.Append(this.EndDistance.ToString());
        builder.Append(", Unit = "); builder.Append(this.Unit.ToString());
        builder.Append(", IsArrowFilled = "); builder.Append(this.IsArrowFilled.ToString());
        builder.Append(", IsStartArrow = "); builder.Append(this.IsStartArrow.ToString());
        builder.Append(", IsEndArrow = "); builder.Append(this.IsEndArrow.ToString());
        builder.Append(", ArrowHeadSize = "); builder.Append(this.ArrowHeadSize.ToString());
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Mixes all nine fields in declaration order with the multiplier -1521134295, matching the
        // fields that Equals compares.
        return ((((((((base.GetHashCode() * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_startBearing)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_endBearing)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_startDistance)) * -1521134295 + EqualityComparer<double>.Default.GetHashCode(_endDistance)) * -1521134295 + EqualityComparer<UnitType>.Default.GetHashCode(_unit)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_isArrowFilled)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_isStartArrow)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_isEndArrow)) * -1521134295 + EqualityComparer<float>.Default.GetHashCode(_arrowHeadSize);
    }

    /// <inheritdoc />
    public virtual bool Equals(EncBearingLine? other)
    {
        // Floating values compare exactly, so an ArrowHeadSize of 8.0f and one of 8.000001f make
        // two lines unequal.
        return (object)this == other || (base.Equals(other) && EqualityComparer<double>.Default.Equals(_startBearing, other._startBearing) && EqualityComparer<double>.Default.Equals(_endBearing, other._endBearing) && EqualityComparer<double>.Default.Equals(_startDistance, other._startDistance) && EqualityComparer<double>.Default.Equals(_endDistance, other._endDistance) && EqualityComparer<UnitType>.Default.Equals(_unit, other._unit) && EqualityComparer<bool>.Default.Equals(_isArrowFilled, other._isArrowFilled) && EqualityComparer<bool>.Default.Equals(_isStartArrow, other._isStartArrow) && EqualityComparer<bool>.Default.Equals(_isEndArrow, other._isEndArrow) && EqualityComparer<float>.Default.Equals(_arrowHeadSize, other._arrowHeadSize));
    }
    
    /// <summary>
    /// Copy constructor for with-expressions: it copies the base state, then each of the nine
    /// fields.
    /// </summary>
    [SetsRequiredMembers]
    protected EncBearingLine(EncBearingLine original): base(original) {
        _startBearing = original._startBearing;
        _endBearing = original._endBearing;
        _startDistance = original._startDistance;
        _endDistance = original._endDistance;
        _unit = original._unit;
        _isArrowFilled = original._isArrowFilled;
        _isStartArrow = original._isStartArrow;
        _isEndArrow = original._isEndArrow;
        _arrowHeadSize = original._arrowHeadSize;
    }
}
