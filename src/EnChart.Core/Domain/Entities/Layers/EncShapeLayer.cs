using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Layers
{
    /// <summary>
    /// User-defined User layer
    /// </summary>
    internal class EncShapeLayer : EncLayer
    {
        /// <summary>
        /// Layer of shape-file objects. Add methods throw when the layer is missing, Set and Get
        /// return false, and the Make methods return IntPtr.Zero.
        /// </summary>
        public EncShapeLayer(uint id, bool isShow) : base(id, isShow)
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
                LayerType.Shape,
                ID,
                IsShow);

            return _handle != null && !_handle.IsInvalid;
        }

        /// <summary>
        /// Add a shape data
        /// </summary>
        /// <param name="shapeFile">Path to shape file(.shp)</param>
        /// <param name="epsg">Coordinate system of input shape file</param>
        /// <param name="simplify">Number of points that can be drawn on the screen</param>
        /// <param name="id">Object ID</param>
        /// <param name="color">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: UInt32.MaxValue</returns>
        public uint AddShape(string shapeFile,
                             string? epsg = null,
                             int simplify = OverlayConstants.DEFAULT_SIMPLIFY_LEVEL,
                             uint id = uint.MaxValue,
                             EncPaint? color = null,
                             bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // The handle is null when no color is given, and a null epsg is passed through as
            // null. A created handle is disposed when this method returns.
            using var paintHandle = color?.CreateHandle(); // may be null
            return NativeEncShapeLayer.AddShape(
                _handle, shapeFile, epsg, simplify, id, paintHandle, isShow);
        }

        /// <summary>
        /// Add a shape data with text
        /// </summary>
        /// <param name="shapeFile">Path to shape file(.shp)</param>
        /// <param name="epsg">Coordinate system of input shape file</param>
        /// <param name="nameField">Number of field showing text</param>
        /// <param name="textType">0: UTF-8, 1: EUC-KR</param>
        /// <param name="simplify">Number of points that can be drawn on the screen</param>
        /// <param name="id">Object ID</param>
        /// <param name="textSize">Text size</param>
        /// <param name="textColor">Text color in ABGR order. ex) 0xffff0000 (ff:alpha, 00:blue, 00:green, ff:red)</param>
        /// <param name="backgroundColor">Color attribute</param>
        /// <param name="isShow">Show attribute</param>
        /// <returns>Success: Object ID, Failure: UInt32.MaxValue</returns>
        public uint AddShapeWithName(string shapeFile,
                             string? epsg = null,
                             int nameField = -1,
                             TextEncoding textType = TextEncoding.UTF8,
                             int simplify = OverlayConstants.DEFAULT_SIMPLIFY_LEVEL,
                             uint id = uint.MaxValue,
                             short textSize = 0,
                             uint textColor = ColorConstants.DEFAULT_TEXT_COLOR,
                             EncPaint? backgroundColor = null,
                             bool isShow = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                throw new InvalidOperationException("Layer not initialized");
            }

            // The text encoding goes across as a short. The nameField default of -1 and textSize 0
            // are passed unchanged.
            using var paintHandle = backgroundColor?.CreateHandle(); // may be null
            return NativeEncShapeLayer.AddShapeWithName(
                _handle, shapeFile, epsg, nameField, (short)textType, simplify,
                id, textSize, textColor, paintHandle, isShow);
        }

        /// <summary>
        /// Set the color attribute of Shape object
        /// </summary>
        /// <param name="id">Shape object ID</param>
        /// <param name="color">Color attribute</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool SetShapeColor(uint id, EncPaint color)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            // The color is required here, so a handle is always created. It is disposed after
            // SetColor returns.
            using var paintHandle = color.CreateHandle();
            return NativeEncShapeObj.SetColor(_handle, id, paintHandle);
        }

        /// <summary>
        /// Get color attribute of Shape object
        /// </summary>
        /// <param name="id">Shape object ID</param>
        /// <param name="color">Output color attribute</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool GetShapeColor(uint id, out EncPaint? color)
        {
            // Assigned before any check so the out value is null on every false return.
            color = null;

            if (_handle == null || _handle.IsInvalid)
            {
                return false;
            }

            if (NativeEncShapeObj.GetColor(_handle, id, out var colorInfo))
            {
                // The native ColorInfo is wrapped into a new EncPaint only when GetColor succeeds.
                color = new EncPaint(colorInfo);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prepare to add a shape data that can be added asynchronously
        /// </summary>
        /// <param name="shapeFile">Path to shape file(.shp)</param>
        /// <param name="epsg">Coordinate system of input shape file</param>
        /// <param name="simplify">Number of points that can be drawn on the screen</param>
        /// <param name="id">Object ID</param>
        /// <param name="color">Color attribute</param>
        /// <param name="show">Show attribute</param>
        /// <returns>Success: Object handle, Failure: Zero pointer</returns>
        public nint MakeShape(string shapeFile,
                              string? epsg = null,
                              int simplify = OverlayConstants.DEFAULT_SIMPLIFY_LEVEL,
                              uint id = 0,
                              EncPaint? color = null,
                              bool show = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                // Failure is signalled by a zero pointer here, not by an exception or an object
                // ID.
                return IntPtr.Zero;
            }

            using var paintHandle = color?.CreateHandle(); // may be null
            // Returns a native shape handle rather than an ID; GetMakeShapeId turns it into one.
            // The default id here is 0, whereas AddShape defaults to uint.MaxValue.
            return NativeEncShapeObj.MakeShape(
                _handle, shapeFile, epsg, simplify, id, paintHandle, show);
        }

        /// <summary>
        /// Prepare to add a shape data that can be added asynchronously with text
        /// </summary>
        /// <param name="shapeFile">Path to shape file(.shp)</param>
        /// <param name="epsg">Coordinate system of input shape file</param>
        /// <param name="nameField">Number of field showing text</param>
        /// <param name="textType">0: UTF-8, 1: EUC-KR</param>
        /// <param name="simplify">Number of points that can be drawn on the screen</param>
        /// <param name="id">Object ID</param>
        /// <param name="textSize">Text size</param>
        /// <param name="textColor">Text color in ABGR order. ex) 0xffff0000 (ff:alpha, 00:blue, 00:green, ff:red)</param>
        /// <param name="backgroundColor">Color attribute</param>
        /// <param name="show">Show attribute</param>
        /// <returns>Success: Object handle, Failure: Zero pointer</returns>
        public nint MakeShapeWithName(string shapeFile,
                             string? epsg = null,
                             int nameField = -1,
                             TextEncoding textType = TextEncoding.UTF8,
                             int simplify = OverlayConstants.DEFAULT_SIMPLIFY_LEVEL,
                             uint id = 0,
                             short textSize = 0,
                             uint textColor = ColorConstants.DEFAULT_TEXT_COLOR,
                             EncPaint? backgroundColor = null,
                             bool show = true)
        {
            if (_handle == null || _handle.IsInvalid)
            {
                return IntPtr.Zero;
            }

            using var paintHandle = backgroundColor?.CreateHandle(); // may be null
            // Same rules as MakeShape. The text encoding goes across as a short, and a null
            // backgroundColor yields a null paint handle.
            return NativeEncShapeObj.MakeShapeWithName(_handle, shapeFile, epsg, nameField, (short)textType, simplify,
                                                       id, textSize, textColor, paintHandle, show);
        }

        /// <summary>
        /// Get the object ID of Shape object made asynchronously
        /// </summary>
        /// <param name="shapeHandle">ID</param>
        /// <returns>Success: Added object ID, Failure: MaxValue</returns>
        public static uint GetMakeShapeId(nint shapeHandle)
        {
            // Static, and checked against no layer: the handle goes straight to native code, so it
            // is expected to come from MakeShape or MakeShapeWithName.
            return NativeEncShapeObj.GetMakeObjId(shapeHandle);
        }
    }
}
