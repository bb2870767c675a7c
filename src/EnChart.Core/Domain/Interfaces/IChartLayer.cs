using EnChart.Core.Domain.ValueObjects;
using NativeModel = EnChart.Core.Infrastructure.Native.Model;

namespace EnChart.Core.Domain.Interfaces;

/// <summary>
/// Chart layer abstraction
/// </summary>
public interface IChartLayer : IDisposable
{
	/// <summary>
	/// Gets the layer ID
	/// </summary>
	uint ID { get; }

	/// <summary>
	/// Gets the layer type
	/// </summary>
	Shared.Constants.LayerType Type { get; }

	/// <summary>
	/// Gets or sets whether the layer is visible
	/// </summary>
	bool IsShow { get; set; }

	/// <summary>
	/// Gets or sets the layer brightness
	/// </summary>
	float Brightness { get; set; }

	/// <summary>
	/// Gets or sets the label brightness
	/// </summary>
	float LabelBrightness { get; set; }

	/// <summary>
	/// Initialize the layer with context
	/// </summary>
	bool Init(IChartContext context);

	/// <summary>
	/// Release the layer
	/// </summary>
	bool Release(IChartContext context);

	/// <summary>
	/// Get the count of objects in the layer
	/// </summary>
	uint GetObjectCount(short objectType = 0);

	/// <summary>
	/// Get object IDs in the layer
	/// </summary>
	uint[] GetObjectIds(short objectType = 0);

	/// <summary>
	/// Find an object by ID
	/// </summary>
	bool FindObjectById(uint id);

	/// <summary>
	/// Find object by point
	/// </summary>
	uint FindObjectByPoint(int x, int y, Shared.Constants.ObjType objectFilter = Shared.Constants.ObjType.None);

	/// <summary>
	/// Find objects by rectangle
	/// </summary>
	uint FindObjectsByRect(int left, int top, int right, int bottom,
		Shared.Constants.ObjType objectFilter, out uint[] outIDs);

	/// <summary>
	/// Select an object by ID
	/// </summary>
	bool SelectObjectById(uint id, bool useMultiSelect = false);

	/// <summary>
	/// Select object by point
	/// </summary>
	uint SelectObjectByPoint(int x, int y,
		Shared.Constants.ObjType objectFilter = Shared.Constants.ObjType.None,
		bool useMultiSelect = false);

	/// <summary>
	/// Select objects by rectangle
	/// </summary>
	uint SelectObjectsByRect(int left, int top, int right, int bottom,
		Shared.Constants.ObjType objectFilter, bool useMultiSelect, out uint[] outIDs);

	/// <summary>
	/// Unselect an object
	/// </summary>
	bool UnselectObject(uint id, bool isDelete = false);

	/// <summary>
	/// Unselect all objects
	/// </summary>
	bool UnselectAll();

	/// <summary>
	/// Get the count of selected objects
	/// </summary>
	uint GetSelectObjectCount();

	/// <summary>
	/// Get selected object IDs
	/// </summary>
	uint[] GetSelectObjectIds();

	/// <summary>
	/// Set label visibility for an object
	/// </summary>
	bool SetShowLabel(uint ownerId, int order = -1, int index = -1, bool show = true);

	/// <summary>
	/// Set object visibility
	/// </summary>
	Shared.Constants.ObjectStatus SetShowObject(uint id, bool isVisible);

	/// <summary>
	/// Set object visibility by order
	/// </summary>
	Shared.Constants.ObjectStatus SetShowObject(uint id, int order, bool isVisible);

	/// <summary>
	/// Get object visibility
	/// </summary>
	Shared.Constants.ObjectStatus GetShowObject(uint id);

	/// <summary>
	/// Get object visibility by order
	/// </summary>
	Shared.Constants.ObjectStatus GetShowObject(uint id, int order);

	/// <summary>
	/// Set object alpha
	/// </summary>
	bool SetObjectAlpha(uint id, double alpha);

	/// <summary>
	/// Set object brightness
	/// </summary>
	bool SetObjectBrightness(uint id, double brightness);

	/// <summary>
	/// Get object type
	/// </summary>
	Shared.Constants.ObjType GetObjectType(uint id);

	/// <summary>
	/// Get the paint attributes of an object
	/// </summary>
	/// <param name="id">The object ID</param>
	/// <param name="paint">Output paint attributes</param>
	/// <returns>True if successful, false otherwise</returns>
	bool GetObjectPaint(uint id, out EncPaint paint);

	/// <summary>
	/// Set the paint attributes of an object
	/// </summary>
	/// <param name="id">The object ID</param>
	/// <param name="paint">Paint attributes to set</param>
	/// <returns>True if successful, false otherwise</returns>
	bool SetObjectPaint(uint id, EncPaint paint);

	/// <summary>
	/// Get the topology size (point count) of an object
	/// </summary>
	uint GetTopoSize(uint id);

	/// <summary>
	/// Set topology with NativeModel.PointD array
	/// </summary>
	bool SetTopo(uint id, NativeModel.PointD[] points);

	/// <summary>
	/// Set topology with NativeModel.PointI array
	/// </summary>
	bool SetTopoData(uint id, NativeModel.PointI[] topo);

	/// <summary>
	/// Get topology with NativeModel.PointI array
	/// </summary>
	bool GetTopoData(uint id, out NativeModel.PointI[] outTopo);

	/// <summary>
	/// Get ellipse data from an ellipse object
	/// </summary>
	bool GetEllipseData(uint id, out Domain.ValueObjects.Data.EllipseData data);

	/// <summary>
	/// Get sector data from a sector object
	/// </summary>
	bool GetSectorData(uint id, out Domain.ValueObjects.Data.SectorData data);

	/// <summary>
	/// Get sector donut data from a sector donut object
	/// </summary>
	bool GetSectorDonutData(uint id, out Domain.ValueObjects.Data.DonutData data);

	/// <summary>
	/// Set object blink
	/// </summary>
	bool SetObjectBlink(uint id, uint dueTime, double alpha);

	/// <summary>
	/// Set multiple objects blink
	/// </summary>
	bool SetObjectsBlink(uint dueTime, double alpha, params IChartObject[] objs);

	/// <summary>
	/// Unset object blink
	/// </summary>
	bool UnsetObjectBlink(IChartObject obj);

	/// <summary>
	/// Unset object blink by ID
	/// </summary>
	bool UnsetObjectBlink(uint id);

	/// <summary>
	/// Remove all blink objects
	/// </summary>
	bool RemoveAllBlinkObject();

	/// <summary>
	/// Create an editor for this layer
	/// </summary>
	IChartLayerEditor CreateEditor();

	/// <summary>
	/// Get color information for an object
	/// </summary>
	bool GetObjectColor(uint id, out uint flags, out string lineColor, out float lineWidth, out string fillColor);

	/// <summary>
	/// Get object topology size
	/// </summary>
	uint GetObjectTopoSize(uint id);

	/// <summary>
	/// Get object topology points
	/// </summary>
	NativeModel.PointD[] GetObjectTopo(uint id);

	/// <summary>
	/// Get ellipse object values
	/// </summary>
	bool GetObjectValueEllipse(uint id, out double lon, out double lat, out float radW, out float radH, out float rotation);

	/// <summary>
	/// Get arc object values
	/// </summary>
	bool GetObjectValueArc(uint id, out double lon, out double lat, out float radW, out float radH,
		out float start, out float sweep, out float rotation);

	/// <summary>
	/// Get donut object values
	/// </summary>
	bool GetObjectValueDonut(uint id, out double lon, out double lat, out float radInner, out float radOuter,
		out float start, out float sweep);
	}
