using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Model;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Domain.Entities.Layers
{
    /// <summary>
    /// Layer editing class
    /// </summary>
    public class EncLayerEditor : IChartLayerEditor
    {
        /// <summary>
        /// Borrows one layer handle and never releases it. Every operation first checks that this
        /// editor is not disposed and the handle is still valid, and returns the method's failure
        /// value instead of throwing.
        /// </summary>
        private readonly LayerHandle _layerHandle;
        private bool _disposed = false;

        /// <summary>
        /// Internal, so only code in this assembly can create an editor for a layer. A null handle
        /// is rejected here, so later calls need no null check.
        /// </summary>
        internal EncLayerEditor(LayerHandle layerHandle)
        {
            _layerHandle = layerHandle ?? throw new ArgumentNullException(nameof(layerHandle));
        }

        /// <summary>
        /// Add editing object
        /// </summary>
        /// <param name="screenPoint">Starting screen coordinates</param>
        /// <param name="objectType">Object type</param>
        /// <param name="paint">Style information</param>
        /// <param name="id">Object ID</param>
        /// <returns>1: Success, 0: Failure</returns>
        public short Begin(ScreenPoint screenPoint,
                          ObjType objectType = ObjType.Point,
                          EncPaint? paint = null,
                          ulong id = uint.MaxValue)
        {
            // After Dispose, or once the layer handle has become invalid, this returns 0 without
            // calling native code.
            if (_disposed || _layerHandle.IsInvalid)
            {
                return 0;
            }

            // With no paint, the null color handle is passed. A created handle is disposed as soon
            // as the native call returns.
            using (var paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null)
            {
                // The object type goes across as a short, and only the low 32 bits of id are
                // passed. The default uint.MaxValue arrives as 0xFFFFFFFF.
                return NativeEncLayerEdit.BeginNew(
                    _layerHandle,
                    screenPoint.X,
                    screenPoint.Y,
                    (short)objectType,
                    paintHandle,
                    (uint)id);
            }
        }

        /// <summary>
        /// Add editing text object
        /// </summary>
        /// <param name="screenPoint">Starting screen coordinates</param>
        /// <param name="text">Text</param>
        /// <param name="paint">Style information</param>
        /// <param name="id">Object ID</param>
        /// <param name="encoding">Text encoding</param>
        /// <param name="position">Text position</param>
        /// <param name="fontSize">Font size</param>
        /// <param name="textColor">Text color (ABGR)</param>
        /// <returns>1: Success, 0: Failure</returns>
        public short BeginText(ScreenPoint screenPoint,
                              string text,
                              EncPaint? paint = null,
                              ulong id = uint.MaxValue,
                              TextEncoding encoding = TextEncoding.UTF8,
                              TextPosition position = TextPosition.MIDDLE,
                              short fontSize = 12,
                              uint textColor = ColorConstants.DEFAULT_TEXT_COLOR)
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                return 0;
            }

            // Same paint handle rule as Begin: the null handle when no paint is given, otherwise
            // disposed after the call.
            using (var paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null)
            {
                // Only the low 32 bits of id are passed. Encoding and position go across as
                // shorts, and fontSize and textColor are passed unchanged.
                return NativeEncLayerEdit.BeginNewText(
                    _layerHandle,
                    screenPoint.X,
                    screenPoint.Y,
                    text,
                    paintHandle,
                    (uint)id,
                    (short)encoding,
                    (short)position,
                    fontSize,
                    textColor);
            }
        }

        /// <summary>
        /// Edit selected object
        /// </summary>
        /// <param name="id">Object ID</param>
        /// <param name="screenPoint">Reference coordinates</param>
        /// <param name="paint">Style information</param>
        /// <returns>1: Success, 0: Failure</returns>
        public short Begin(ulong id, ScreenPoint screenPoint, EncPaint? paint = null)
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                return 0;
            }

            using (var paintHandle = paint?.CreateHandle() ?? ColorInfoHandle.Null)
            {
                // Here the id comes before the coordinates and names the existing object to edit.
                // Only its low 32 bits are passed.
                return NativeEncLayerEdit.BeginEdit(
                    _layerHandle,
                    (uint)id,
                    screenPoint.X,
                    screenPoint.Y,
                    paintHandle);
            }
        }

        /// <summary>
        /// End editing
        /// </summary>
        /// <returns>Success: Added object ID, Failure: 0xFFFFFFFF</returns>
        public ulong End()
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                // Same value as the documented failure result 0xFFFFFFFF, so callers test one
                // value for both a dead editor and a native failure.
                return uint.MaxValue;
            }

            return NativeEncLayerEdit.End(_layerHandle);
        }

        /// <summary>
        /// Select object
        /// </summary>
        /// <param name="target">Target point</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool Select(ScreenPoint target)
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                return false;
            }

            // Any positive native result counts as success, and zero or negative maps to false.
            // The same mapping is used by Move, Remove and the point methods below.
            return NativeEncLayerEdit.Select(_layerHandle, target.X, target.Y) > 0;
        }

        /// <summary>
        /// Move selected object
        /// </summary>
        /// <param name="target">Target point</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool Move(ScreenPoint target)
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                return false;
            }

            return NativeEncLayerEdit.Move(_layerHandle, target.X, target.Y) > 0;
        }

        /// <summary>
        /// Remove selected object
        /// </summary>
        /// <returns>True: Success, False: Failure</returns>
        public bool Remove()
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                return false;
            }

            return NativeEncLayerEdit.Remove(_layerHandle) > 0;
        }

        /// <summary>
        /// Add point of new object or selected object
        /// </summary>
        /// <param name="point">Point coordinate</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool AddPoint(ScreenPoint point)
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                return false;
            }

            return NativeEncLayerEdit.AddPoint(_layerHandle, point.X, point.Y) > 0;
        }

        /// <summary>
        /// Insert point at Path or Polygon object
        /// </summary>
        /// <param name="target">Target point</param>
        /// <returns>True: Success, False: Failure</returns>
        public bool InsertPoint(ScreenPoint target)
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                return false;
            }

            return NativeEncLayerEdit.InsertPoint(_layerHandle, target.X, target.Y) > 0;
        }

        /// <summary>
        /// Remove last point during editing
        /// </summary>
        /// <returns>True: Success, False: Failure</returns>
        public bool RemovePoint()
        {
            if (_disposed || _layerHandle.IsInvalid)
            {
                return false;
            }

            return NativeEncLayerEdit.RemovePoint(_layerHandle) > 0;
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) leaves nothing for the finalizer to do, so finalization is skipped.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are no-ops, including the finalizer running after an explicit
            // Dispose.
            if (_disposed)
                return;

            // LayerHandle is managed by the parent layer, don't dispose here
            _disposed = true;
        }

        /// <summary>
        /// Only marks the editor as disposed. The layer handle is never released from here.
        /// </summary>
        ~EncLayerEditor()
        {
            Dispose(false);
        }

        #endregion
    }
}
