using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Layers
{
    /// <summary>
    /// OwnShip layer
    /// </summary>
    internal class EncOwnshipLayer : EncLayer
    {
        /// <summary>
        /// Unlike the overlay and shape layers, every method here returns false or 0 when the layer
        /// is missing, rather than throwing.
        /// </summary>
        public EncOwnshipLayer(uint id, bool isShow) : base(id, isShow)
        {
        }

        protected override bool OnInitialize()
        {
            // Returns early when a valid handle already exists, so initializing twice never
            // creates a second native layer.
            if (_handle != null && !_handle.IsInvalid)
            {
                return true;
            }

            _handle = LayerHandle.Create(
                LayerType.Ownship,
                ID,
                IsShow);

            return _handle != null && !_handle.IsInvalid;
        }

        /// <summary>
        /// Set the layer overlay order
        /// </summary>
        /// <param name="isTop">true: Move to the top</param>
        /// <returns>true: Success, false: Failure</returns>
        public bool SetShowTopLayer(bool isTop = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            return NativeEncOwnshipLayer.SetShowTopLayer(_handle, isTop);
        }

        /// <summary>
        /// Set Track properties
        /// </summary>
        /// <param name="view">Display type</param>
        /// <param name="dueTime">Line creation period (milliseconds)</param>
        /// <param name="numPoints">Max lines count</param>
        /// <param name="color">Line color</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>true: Success, false: Failure</returns>
        public bool SetTrackInfo(TrackViewMode view = TrackViewMode.Point,
                                 uint dueTime = TimeConstants.DEFAULT_TRACK_SAVE_INTERVAL_MS,
                                 int numPoints = 10,
                                 EncPaint? color = null,
                                 bool isShow = false)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            // The handle is null when no color is given. A created handle is disposed when this
            // method returns, after the native call.
            using var paintHandle = color?.CreateHandle(); // may be null
            // The view mode goes across as a short. dueTime and numPoints are passed unchanged.
            return NativeEncOwnshipLayer.SetTrackInfo(
                _handle,
                (short)view,
                dueTime,
                numPoints,
                paintHandle,
                isShow);
        }

        /// <summary>
        /// Set the display of Track
        /// </summary>
        /// <param name="show">Show the track</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool SetShowTrack(bool show = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            return NativeEncOwnshipLayer.SetShowTrack(_handle, show);
        }

        /// <summary>
        /// Set VSLine display properties
        /// </summary>
        /// <param name="lineType">Line display style type (Vector, ATH)</param>
        /// <param name="rep">Effective length (in minutes)</param>
        /// <param name="color">The color of line</param>
        /// <param name="width">The width of line</param>
        /// <param name="showDirection">Show heading direction</param>
        /// <param name="showOpposite">Also indicate the opposite direction with the inline of trace</param>
        /// <param name="isShow">The defualt of display is off</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool SetVslineInfo(TrackLineType? lineType,
                                  uint rep = 1,
                                  uint color = ColorConstants.RED,
                                  float width = StyleConstants.DEFAULT_STROKE_WIDTH,
                                  bool showDirection = false,
                                  bool showOpposite = false,
                                  bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            // Only Vector maps to false. Every other line type, including a null lineType, sends
            // true.
            return NativeEncOwnshipLayer.SetVslineInfo(
                _handle,
                lineType != TrackLineType.Vector,
                rep,
                color,
                width,
                showDirection,
                showOpposite,
                isShow);
        }

        /// <summary>
        /// Set the display of VS Line
        /// </summary>
        /// <param name="show">Show the vs line</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool SetShowVsline(bool show = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            return NativeEncOwnshipLayer.SetShowVsline(_handle, show);
        }

        /// <summary>
        /// Display of bearing search line
        /// </summary>
        /// <param name="x">X-coordinate of start position</param>
        /// <param name="y">Y-coordinate of start position</param>
        /// <param name="show">Show operation</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool ShowBearingCursor(float x, float y, bool show = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            return NativeEncOwnshipLayer.ShowBearingCursor(_handle, x, y, show);
        }

        /// <summary>
        /// Remove the current track
        /// </summary>
        /// <param name="id">ID of ownship</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool RemoveCurrentTrack(ulong id = uint.MaxValue)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            // The default id uint.MaxValue is passed widened to ulong, not as ulong.MaxValue.
            return NativeEncOwnshipLayer.RemoveCurrentTrack(_handle, id);
        }

        /// <summary>
        /// Set own-ship color in minimap
        /// </summary>
        /// <param name="color">Own-ship color</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool SetMinimapColor(uint color = 0xFF80E0FF)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            return NativeEncOwnshipLayer.SetMinimapColor(_handle, color);
        }

        /// <summary>
        /// Add an own-ship object
        /// </summary>
        /// <param name="symbol">Symbol text</param>
        /// <param name="position">Latitude/Longitude coordinates</param>
        /// <param name="speed">Speed of vessel</param>
        /// <param name="course">Course of vessel</param>
        /// <param name="heading">Heading of vessel</param>
        /// <param name="centerOffset">Center offset(For ship symbol only)</param>
        /// <param name="id">Object ID</param>
        /// <param name="name">Ship name</param>
        /// <param name="isShow">Show</param>
        /// <param name="isSelectable">Selectable</param>
        /// <param name="isRotatable">True: Rotatable, False: Fixed direction</param>
        /// <returns>Success: ID of object, Failure: UInt32.MaxValue</returns>
        public ulong AddOwnship(string symbol,
                                        LatLng position,    // Latitude of symbol insert location (NaN = Center of display area)
                                        float speed = 0,                   // Speed (knots)
                                        float course = 0,                  // Course (degree)
                                        float heading = 0,                 // Headin (degree)
                                        ScreenOffset? centerOffset = null,
                                        ulong id = uint.MaxValue,
                                        string name = "",
                                        bool isShow = true,
                                        bool isSelectable = true,
                                        bool isRotatable = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return 0;
            }

            // If centerOffset is null, use default offset
            var offset = centerOffset ?? ScreenOffset.Auto;

            // Offset X and Y are narrowed to short before the call. The id goes across as the full
            // ulong.
            return NativeEncOwnshipLayer.AddOwnship(
                _handle,
                symbol,
                position.Lon,
                position.Lat,
                speed,
                course,
                heading,
                (short)offset.X,
                (short)offset.Y,
                id,
                name,
                isShow,
                isSelectable,
                isRotatable);
        }

        /// <summary>
        /// Add direction search line object
        /// </summary>
        /// <param name="color">Line color</param>
        /// <param name="width">Line width</param>
        /// <param name="pivot">Pivot position. NaN uses the positio of current own-ship</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool AddBearingCursor(uint color = ColorConstants.RED, float width = StyleConstants.DEFAULT_STROKE_WIDTH,
                                     LatLng? pivot = null)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            // A null pivot sends NaN for both longitude and latitude, which the method's
            // documentation maps to the current own-ship position.
            return NativeEncOwnshipLayer.AddBearingCursor(_handle, color, width,
                                                pivot.HasValue ? pivot.Value.Lon : double.NaN,
                                                pivot.HasValue ? pivot.Value.Lat : double.NaN);
        }

        /// <summary>
        /// Add radar object (centered in own-ship)
        /// </summary>
        /// <param name="range">Radius of radar</param>
        /// <param name="unit">Radius unit</param>
        /// <param name="cycle">Scan cycle (millisecond)</param>
        /// <param name="id">Object ID</param>
        /// <param name="trail">Sector alpha values (trail effect). 0.0 ~ 1.0</param>
        /// <param name="isShow">Display</param>
        /// <returns>Success: Object ID, Failure: UInt32.MaxValue</returns>
        public ulong AddRadar(float range = DistanceConstants.DEFAULT_RADAR_DETECTION_RANGE, UnitType unit = UnitType.M,
                              ushort cycle = 2500, ulong id = uint.MaxValue,
                              float trail = OverlayConstants.DEFAULT_TRAIL_RATIO, bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return 0;
            }

            // The unit goes across as a short. range, cycle, id and trail are passed unchanged.
            return NativeEncOwnshipLayer.AddRadar(_handle, range, (short)unit, cycle, id, trail, isShow);
        }

        /// <summary>
        /// Add radar object detection information
        /// </summary>
        /// <param name="id">Object ID</param>
        /// <param name="bearing">Relative bearing coordinate from own-ship (degree)</param>
        /// <param name="scan">Detection item data</param>
        /// <param name="sz">Detection size</param>
        /// <param name="cnt">Detection count</param>
        /// <param name="order">Detection start position. 0~359</param>
        /// <param name="move">Movement setting</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool AddRadarDetectInfo(ulong id, float bearing, byte[] scan, ushort sz,
                                       short cnt = 1, short order = 0, bool move = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }
            // scan, sz, cnt and order go to native code exactly as given.
            return NativeEncOwnshipLayer.AddRadarDetectInfo(_handle, id, bearing, scan, sz, cnt, order, move);
        }
    }
}
