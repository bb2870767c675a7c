using System.Text.Json.Serialization;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Application.Commands.Layer.Overlay;

/// <summary>
/// Creates an overlay range circle
/// </summary>
public record AddRangeCircle : CommandBase
{
	/// <summary>
	/// Overlay layer ID (null = find layer by type)
	/// </summary>
	[JsonPropertyName("layerId")]
	public uint? LayerId { get; init; }

	/// <summary>
	/// Center point (longitude, latitude)
	/// </summary>
	[JsonPropertyName("center")]
	public required LatLng Center { get; init; }

	/// <summary>
	/// Object ID (null = auto-generate)
	/// </summary>
	[JsonPropertyName("id")]
	public uint? ID { get; init; }

	/// <summary>
	/// Number of bands (default: 8)
	/// </summary>
	[JsonPropertyName("count")]
	public short? Count { get; init; }

	/// <summary>
	/// Distance (default: 400)
	/// </summary>
	[JsonPropertyName("distance")]
	public double? Distance { get; init; }

	/// <summary>
	/// Unit (default: M)
	/// </summary>
	[JsonPropertyName("unit")]
	public UnitType? Unit { get; init; }

	/// <summary>
	/// Whether to show distance text (default: true)
	/// </summary>
	[JsonPropertyName("isText")]
	public bool? IsText { get; init; }

	/// <summary>
	/// Line and fill color (hex format, e.g., "#FF0000")
	/// </summary>
	[JsonPropertyName("color")]
	public string? Color { get; init; }

	/// <summary>
	/// Visibility (default: true)
	/// </summary>
	[JsonPropertyName("isShow")]
	public bool? IsShow { get; init; }

	/// <summary>
	/// Start angle in degrees (0-359, clockwise from north)
	/// </summary>
	[JsonPropertyName("start")]
	public float? Start { get; init; }

	/// <summary>
	/// Sweep angle in degrees (1-360)
	/// </summary>
	[JsonPropertyName("sweep")]
	public float? Sweep { get; init; }

	/// <summary>
	/// Angle line interval (0 = no lines, 5-90 = angle line interval in degrees)
	/// </summary>
	[JsonPropertyName("angleInterval")]
	public int? AngleInterval { get; init; }

	/// <summary>
	/// Inner radius ratio (0.0-1.0, proportion of outer radius)
	/// </summary>
	[JsonPropertyName("innerRadius")]
	public float? InnerRadius { get; init; }

	/// <summary>
	/// Text display angle in degrees (0-359, clockwise from north)
	/// </summary>
	[JsonPropertyName("textDisplayAngle")]
	public double? TextDisplayAngle { get; init; }

	/// <summary>
	/// Whether to display distance text (distinct from IsText for text toggle)
	/// </summary>
	[JsonPropertyName("isTextVisible")]
	public bool? IsTextVisible { get; init; }

	/// <summary>
	/// Extended line color (hex format for extended parameters)
	/// </summary>
	[JsonPropertyName("extLineColor")]
	public string? ExtLineColor { get; init; }

	/// <summary>
	/// Extended fill color (hex format for extended parameters)
	/// </summary>
	[JsonPropertyName("extFillColor")]
	public string? ExtFillColor { get; init; }

	/// <summary>
	/// These defaults apply only when the JSON omits a field; an explicit 0 or false passes through
	/// unchanged.
	/// </summary>
	private const short DefaultCount = 8;
	private const float DefaultDistance = 400.0f;
	private const UnitType DefaultUnit = UnitType.M;
	private const bool DefaultShowText = true;
	private const bool DefaultIsShow = true;

	public override void Execute(IChartContext context)
	{
		// An explicit LayerId takes precedence over the type lookup. A layer that exists but is
		// not an EncOverlayLayer fails the cast and is reported as not found.
		var layer = (LayerId.HasValue
			? context.FindLayer(LayerId.Value)
			: context.FindLayerByType(LayerType.Overlay)) as Domain.Entities.Layers.EncOverlayLayer;

		if (layer == null)
		{
			throw new InvalidOperationException(
				LayerId.HasValue ? $"Overlay layer not found: {LayerId}" : "No Overlay layer found in context");
		}

		// A missing ID is sent as 0. The extended style call below uses the ID the layer returns,
		// not this value.
		var id = ID ?? 0;
		var count = Count ?? DefaultCount;
		// Distance is narrowed from double to float and loses precision, e.g. 400.123456789
		// becomes about 400.12346.
		var distance = (float)(Distance ?? DefaultDistance);
		var unit = Unit ?? DefaultUnit;
		var isText = IsText ?? DefaultShowText;
		var isShow = IsShow ?? DefaultIsShow;

		EncPaint? paint = null;
		// An empty string counts as no color and leaves paint null. Otherwise one color is used
		// for both line and fill.
		if (!string.IsNullOrEmpty(Color))
		{
			paint = new EncPaint
			{
				LineColor = Color,
				FillColor = Color
			};
		}

		// This must run before the extended style call, which needs the allocated ID.
		var allocatedId = layer.AddRangeCircle(Center.Lon, Center.Lat, count, distance, unit, id, isText, paint, isShow);

		// Set extended style params if any extended property was used
		if (Start != null || Sweep != null || AngleInterval != null || InnerRadius != null || TextDisplayAngle != null || IsTextVisible != null || !string.IsNullOrEmpty(ExtLineColor) || !string.IsNullOrEmpty(ExtFillColor))
		{
			EncPaint? extPaint = null;
			// Only the supplied ext colors are set, and the other side keeps EncPaint's initial
			// value. With neither supplied, extPaint stays null.
			if (!string.IsNullOrEmpty(ExtLineColor) || !string.IsNullOrEmpty(ExtFillColor))
			{
				extPaint = new EncPaint();
				if (!string.IsNullOrEmpty(ExtLineColor))
					extPaint.LineColor = ExtLineColor;
				if (!string.IsNullOrEmpty(ExtFillColor))
					extPaint.FillColor = ExtFillColor;
			}

			// AngleInterval is narrowed to short, and TextDisplayAngle is truncated toward zero,
			// e.g. 45.9 becomes 45. Omitted values fall back to start 0, a full sweep, no angle
			// lines, no inner radius and visible text.
			layer.SetRangeCircleExtStyle(
				allocatedId,
				Start ?? 0f,
				Sweep ?? OverlayConstants.FULL_ROTATION_DEGREES,
				(short)(AngleInterval ?? 0),
				InnerRadius ?? 0f,
				extPaint,
				(short)(TextDisplayAngle ?? 0),
				IsTextVisible ?? true,
				isShow);
		}
	}
}
