using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Layers
{
    /// <summary>
    /// Overlay layer
    /// </summary>
    internal class EncOverlayLayer : EncLayer
    {
        /// <summary>
        /// Holds grid, range circle, azimuth circle and range sector objects on one native layer
        /// created in OnInitialize. Every Add and Set method throws until that layer exists.
        /// </summary>
        public EncOverlayLayer(uint id, bool isShow) : base(id, isShow)
        {
        }

        /// <summary>
        /// Initialize dependency layer
        /// </summary>
        protected override bool OnInitialize()
        {
            // Returns early when a valid handle already exists, so initializing twice never
            // creates a second native layer.
            if (_handle != null && !_handle.IsInvalid)
            {
                return true;
            }

            // Create may return null or an invalid handle. Both are reported as false below rather
            // than thrown.
            _handle = LayerHandle.Create(
                LayerType.Overlay,
                ID,
                IsShow);

            return _handle != null && !_handle.IsInvalid;
        }

        /// <summary>
        /// Add grid object
        /// </summary>
        /// <param name="id">Object ID</param>
        /// <param name="isFull">True: Radial line, False: Dash line</param>
        /// <param name="isText">Show text</param>
        /// <param name="isDMS">True: DMS Course, False: Rational number course</param>
        /// <param name="textSize">Text size</param>
        /// <param name="color">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: 0xFFFFFFFF</returns>
        public uint AddGrid(uint id,
                                      bool isFull,
                                      bool isText,
                                      bool isDMS,
                                      short textSize,
                                      EncPaint color,
                                      bool isShow = true)
        {
            // On this layer an uninitialized handle is treated as a caller error and throws. It
            // does not return the documented 0xFFFFFFFF.
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // This overload takes no base position and requires a color, which is converted to
            // ColorInfo before the call.
            return NativeEncOverlayLayer.AddGrid(
                _handle,
                id,
                isFull,
                isText,
                isDMS,
                textSize,
                (ColorInfo)color,
                isShow);
        }

        /// <summary>
        /// Add grid object
        /// </summary>
        /// <param name="baseLon">Base longitude</param>
        /// <param name="baseLat">Base latitude</param>
        /// <param name="gap">10 times of grid spacing (meters)</param>
        /// <param name="id">Object ID</param>
        /// <param name="isFull">True: Radial line, False: Dash line</param>
        /// <param name="isText">Show text</param>
        /// <param name="isDMS">True: DMS Course, False: Rational number course</param>
        /// <param name="textSize">Text size</param>
        /// <param name="color">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: 0xFFFFFFFF</returns>
        public uint AddGrid(double baseLon,
                                      double baseLat,
                                      double gap,
                                      uint id = 0,
                                      bool isFull = true,
                                      bool isText = true,
                                      bool isDMS = true,
                                      short textSize = 12,
                                      EncPaint? color = null,
                                      bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // A null color is sent as a null ColorInfo? instead of a converted value, so no color
            // is passed to the native side.
            return NativeEncOverlayLayer.AddGrid(
                _handle,
                baseLon,
                baseLat,
                gap,
                id,
                isFull,
                isText,
                isDMS,
                textSize,
                color != null ? (ColorInfo)color : (ColorInfo?)null,
                isShow);
        }

        /// <summary>
        /// Add grid object extended style
        /// </summary>
        /// <param name="id">Object ID</param>
        /// <param name="coordType">Text format</param>
        /// <param name="showDecimal">Decimal display</param>
        /// <param name="showZone">Zone display</param>
        /// <param name="precision">Text precision</param>
        /// <param name="showBlock">Block display</param>
        /// <param name="showGradiation">Gradiation display</param>
        /// <param name="gradiationCount">Number of gradiation</param>
        /// <param name="gradiationSize">Tick size</param>
        /// <returns>1: Success, 0: Failure</returns>
        public bool SetGridExtStyle(uint id,
                           short coordType = 0,
                           bool showDecimal = true,
                           bool showZone = true,
                           short precision = OverlayConstants.DEFAULT_PRECISION,
                           bool showBlock = true,
                           bool showGradiation = true,
                           short gradiationCount = OverlayConstants.DEFAULT_GRADUATION_COUNT,
                           short gradiationSize = OverlayConstants.DEFAULT_GRADUATION_SIZE)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // All style options go through unchanged. The precision and graduation defaults come
            // from OverlayConstants.
            return NativeEncOverlayLayer.SetGridExtStyle(
                _handle,
                id,
                coordType,
                showDecimal,
                showZone,
                precision,
                showBlock,
                showGradiation,
                gradiationCount,   
                gradiationSize);
        }

        /// <summary>
        /// Add RangeCircle object
        /// </summary>
        /// <param name="count">Radius count (3~60)</param>
        /// <param name="distance">Radius distance</param>
        /// <param name="unit">Radius unit</param>
        /// <param name="id">Object ID</param>
        /// <param name="fromOwnship">Center position (own-ship base)</param>
        /// <param name="showText">Show text</param>
        /// <param name="color">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: 0xFFFFFFFF</returns>
        public uint AddRangeCircle(short count = OverlayConstants.DEFAULT_RANGE_CIRCLE_COUNT,
                                            float distance = DistanceConstants.DEFAULT_RANGE_DISTANCE,
                                            UnitType unit = UnitType.M,
                                            uint id = 0,
                                            bool fromOwnship = true,
                                            bool showText = true,
                                            EncPaint? color = null,
                                            bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // This overload has no center coordinates. The fromOwnship flag carries the center
            // choice, and the unit enum is sent as a short.
            return NativeEncOverlayLayer.AddRangeCircle(
                _handle,
                count,
                distance,
                (short)unit,
                id,
                fromOwnship,
                showText,
                color != null ? (ColorInfo)color : (ColorInfo?)null,
                isShow);
        }

        /// <summary>
        /// Add RangeCircle object
        /// </summary>
        /// <param name="lon">Center longitude</param>
        /// <param name="lat">Center latitude</param>
        /// <param name="count">Radius count (3~60)</param>
        /// <param name="distance">Radius distance</param>
        /// <param name="unit">Radius unit</param>
        /// <param name="id">Object ID</param>
        /// <param name="showText">Show text</param>
        /// <param name="color">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: 0xFFFFFFFF</returns>
        public uint AddRangeCircle(double lon,
                                            double lat,
                                            short count = OverlayConstants.DEFAULT_RANGE_CIRCLE_COUNT,
                                            float distance = DistanceConstants.DEFAULT_RANGE_DISTANCE,
                                            UnitType unit = UnitType.M,
                                            uint id = 0,
                                            bool showText = true,
                                            EncPaint? color = null,
                                            bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // The positional overload takes lon and lat and has no fromOwnship flag. The unit is
            // sent as a short and a null color as a null ColorInfo?.
            return NativeEncOverlayLayer.AddRangeCircle(
                _handle,
                lon,
                lat,
                count,
                distance,
                (short)unit,
                id,
                showText,
                color != null ? (ColorInfo)color : (ColorInfo?)null,
                isShow);
        }

        /// <summary>
        /// Add RangeCircle object extended style
        /// </summary>
        /// <param name="id">Object ID</param>
        /// <param name="startAngle">Start angle</param>
        /// <param name="sweepAngle">End angle</param>
        /// <param name="azimuthAngleCount">Azimuth count (6~36)</param>
        /// <param name="innerRadius">Inner radius length</param>
        /// <param name="paint">Color attribute</param>
        /// <param name="textDirection">Text direction</param>
        /// <param name="showText">Show text</param>
        /// <param name="show">Show attribute</param>
        /// <returns>1: Success, 0: Failure</returns>
        public bool SetRangeCircleExtStyle(uint id,
                                              float startAngle = 0,
                                              float sweepAngle = OverlayConstants.FULL_ROTATION_DEGREES,
                                              short azimuthAngleCount = 15,
                                              float innerRadius = 0,
                                              EncPaint? paint = null,
                                              short textDirection = 180,
                                              bool showText = true,
                                              bool show = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // The four fixed arguments between showText and show are not exposed by this method.
            // Every call sends 1, false, true and false for them.
            return NativeEncOverlayLayer.SetRangeCircleExtStyle(
                _handle,
                id,
                startAngle,
                sweepAngle,
                azimuthAngleCount,
                innerRadius,
                paint != null ? (ColorInfo)paint : (ColorInfo?)null,
                textDirection,
                showText,
                1,
                false,
                true,
                false,
                show);
        }

        /// <summary>
        /// Add AzimuthCircle object
        /// </summary>
        /// <param name="azimuthAngleCount">Azimuth count (10, 24, 36)</param>
        /// <param name="graduationStyle">Azimuth graduation style (0: No inner arc line, 1: Inner arc dot line)</param>
        /// <param name="id">Object ID</param>
        /// <param name="showText">Show text</param>
        /// <param name="color">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: 0xFFFFFFFF</returns>
        public uint AddAzimuthCircle(short azimuthAngleCount = 30,
                                                   short graduationStyle = 0,
                                                   uint id = 0,
                                                   bool showText = true,
                                                   EncPaint? color = null,
                                                   bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // Unlike the other overlay methods, the color goes across as a handle rather than a
            // ColorInfo value. With no color the handle is null, and a created handle is disposed
            // when this method returns.
            using var paintHandle = color?.CreateHandle(); // may be null
            return NativeEncOverlayLayer.AddAzimuthCircle(
                _handle,
                azimuthAngleCount,
                graduationStyle,
                id,
                showText,
                paintHandle,
                isShow);
        }

        /// <summary>
        /// Add AzimuthCircle object extended style
        /// </summary>
        /// <param name="id">Object ID</param>
        /// <param name="fromOwnship">Center position (own-ship base)</param>
        /// <param name="radius">Radius</param>
        /// <param name="unit">Radius unit</param>
        /// <param name="rotationMode">Rotation style (0: No rotation, 1: Refer to selected position, 2: Refer to screen top)</param>
        /// <returns>1: Success, 0: Failure</returns>
        public bool SetAzimuthCircleExtStyle(uint id,
                                           bool fromOwnship = false,
                                           float radius = 0,
                                           UnitType unit = UnitType.M,
                                           short rotationMode = 1)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // The unit is sent as a short. Radius, rotationMode and fromOwnship are passed
            // unchanged.
            return NativeEncOverlayLayer.SetAzimuthCircleExtStyle(
                _handle,
                id,
                fromOwnship,
                radius,
                (short)unit,
                rotationMode);
        }

        /// <summary>
        /// Add RangeSector object
        /// </summary>
        /// <param name="startAngle">Start angle</param>
        /// <param name="sweepAngle">End angle</param>
        /// <param name="count">Radius count</param>
        /// <param name="distance">Radius distance</param>
        /// <param name="unit">Radius unit</param>
        /// <param name="id">Object ID</param>
        /// <param name="fromOwnship">Center position (own-ship base)</param>
        /// <param name="showText">Show text</param>
        /// <param name="color">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: 0xFFFFFFFF</returns>
        public uint AddRangeSector(float startAngle, float sweepAngle, short count = OverlayConstants.DEFAULT_RANGE_CIRCLE_COUNT,
                                   float distance = DistanceConstants.DEFAULT_RANGE_DISTANCE,
                                   UnitType unit = UnitType.M,
                                   uint id = 0,
                                   bool fromOwnship = true,
                                   bool showText = true,
                                   EncPaint? color = null,
                                   bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // Same arguments as the own-ship AddRangeCircle, with the start and sweep angles
            // placed before the count.
            return NativeEncOverlayLayer.AddRangeSector(
                _handle,
                startAngle,
                sweepAngle,
                count,
                distance,
                (short)unit,
                id,
                fromOwnship,
                showText,
                color != null ? (ColorInfo)color : (ColorInfo?)null,
                isShow);
        }

        /// <summary>
        /// Add RangeSector object
        /// </summary>
        /// <param name="lon">Center longitude</param>
        /// <param name="lat">Center latitude</param>
        /// <param name="startAngle">Start angle</param>
        /// <param name="sweepAngle">End angle</param>
        /// <param name="count">Radius count</param>
        /// <param name="distance">Radius distance</param>
        /// <param name="unit">Radius unit</param>
        /// <param name="id">Object ID</param>
        /// <param name="showText">Show text</param>
        /// <param name="color">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: 0xFFFFFFFF</returns>
        public uint AddRangeSector(double lon,
                                   double lat,
                                   float startAngle,
                                   float sweepAngle,
                                   short count = OverlayConstants.DEFAULT_RANGE_CIRCLE_COUNT,
                                   float distance = DistanceConstants.DEFAULT_RANGE_DISTANCE,
                                   UnitType unit = UnitType.M,
                                   uint id = 0,
                                   bool showText = true,
                                   EncPaint? color = null,
                                   bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // Positional variant: lon and lat come first and there is no fromOwnship flag.
            return NativeEncOverlayLayer.AddRangeSector(
                _handle,
                lon,
                lat,
                startAngle,
                sweepAngle,
                count,
                distance,
                (short)unit,
                id,
                showText,
                color != null ? (ColorInfo)color : (ColorInfo?)null,
                isShow);
        }

        /// <summary>
        /// Add RangeSector object extended style
        /// </summary>
        /// <param name="id">Object ID</param>
        /// <param name="angleInterval">Angle interval</param>
        /// <param name="innerRadius">Inner radius length</param>
        /// <param name="paint">Color attribute</param>
        /// <param name="textDirection">Text direction</param>
        /// <param name="showText">Show text</param>
        /// <param name="show">Show attribute</param>
        /// <returns>1: Success, 0: Failure</returns>
        public bool SetRangeSectorExtStyle(uint id,
                                           short angleInterval = 0,
                                           float innerRadius = 0,
                                           EncPaint? paint = null,
                                           short textDirection = 0,
                                           bool showText = true,
                                           bool show = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // A null paint is sent as a null ColorInfo?. The angle interval and text direction are
            // passed unchanged.
            return NativeEncOverlayLayer.SetRangeSectorExtStyle(
                _handle,
                id,
                angleInterval,
                innerRadius,
                paint != null ? (ColorInfo)paint : (ColorInfo?)null,
                textDirection,
                showText,
                show);
        }
    }
}
