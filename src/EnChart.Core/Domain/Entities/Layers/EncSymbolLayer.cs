/*
 * Wraps a native symbol-layer handle: OnInitialize creates the handle, and the other methods pass
 * tracks, vessel lines, symbols and symbol extension styles to native calls. SetTrackInfo,
 * SetVslineInfo, AddSymbol and SetSymbolExt throw InvalidOperationException when the handle is
 * missing or invalid, while the remaining methods return false. Paint handles exist only for the
 * length of a call and are disposed once the native call returns.
 */
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;


namespace EnChart.Core.Domain.Entities.Layers
{
    internal class EncSymbolLayer : EncLayer
    {
        public EncSymbolLayer(uint id, bool isShow) : base(id, isShow)
        {
        }

        /// <summary>
        /// An existing valid handle is kept and counted as success; otherwise a symbol-type handle
        /// is created from the layer's ID and visibility, and success means that handle is non-null
        /// and valid.
        /// </summary>
        protected override bool OnInitialize()
        {
            if (_handle is not null && !_handle.IsInvalid) return true;
            _handle = LayerHandle.Create(LayerType.Symbol, ID, IsShow);
            return _handle is not null && !_handle.IsInvalid;
        }

        /// <param name="type">轨迹类型</param>
        /// <param name="view">显示模式（拖尾类型）</param>
        /// <param name="dueTime">时间标签</param>
        /// <param name="numPoints">拖尾点</param>
        public bool SetTrackInfo(TrackType type = TrackType.Surface, TrackViewMode view = TrackViewMode.Point,
            uint dueTime = TimeConstants.DEFAULT_TRACK_SAVE_INTERVAL_MS, int numPoints = 10, EncPaint? color = null)
        {
            if (_handle is null || _handle.IsInvalid) throw new InvalidOperationException("Layer not initialized");
            // A null color gives a null paint handle, which is passed on unchanged; the using
            // statement disposes any created handle after the native call.
            using var paintHandle = color?.CreateHandle();
            return NativeEncSymbolLayer.SetTrackInfo(_handle, type, view, dueTime, numPoints, paintHandle);
        }

        public bool RemoveTrackInfo(uint id)
        {
            if (_handle is null || _handle.IsInvalid) return false;
            return NativeEncSymbolLayer.RemoveCurrentTrack(_handle, id);
        }

        public bool RemoveAllTrackInfo()
        {
            if (_handle is null || _handle.IsInvalid) return false;
            // Calls the same native removal as RemoveTrackInfo, but with id 0 instead of a
            // specific track id.
            return NativeEncSymbolLayer.RemoveCurrentTrack(_handle, 0);
        }

        public bool SetShowTrack(TrackType type, bool show)
        {
            if (_handle is null || _handle.IsInvalid) return false;
            return NativeEncSymbolLayer.SetShowTrack(_handle, type, show);
        }

        public bool SetShowTrackById(uint id, bool show)
        {
            if (_handle is null || _handle.IsInvalid) return false;
            return NativeEncSymbolLayer.SetShowTrackById(_handle, id, show);
        }

        public bool SetVslineInfo(TrackType? type, TrackLineType? lineType, uint rep = 1, uint color = ColorConstants.RED,
            float width = StyleConstants.DEFAULT_STROKE_WIDTH, bool showDirection = false, bool showOpposite = false, bool isShow = true)
        {
            if (_handle is null || _handle.IsInvalid) throw new InvalidOperationException("Layer not initialized");
            // A null type becomes the enum's default value. The line-type flag is true for every
            // value except Vector, including null, so only an explicit Vector passes false.
            return NativeEncSymbolLayer.SetVslineInfo(_handle, type.GetValueOrDefault(),
                lineType != TrackLineType.Vector, rep, color, width, showDirection, showOpposite, isShow);
        }

        public bool SetShowVsline(TrackType type, bool show)
        {
            if (_handle is null || _handle.IsInvalid) return false;
            return NativeEncSymbolLayer.SetShowVsline(_handle, type, show);
        }

        /// <param name="symbolFile">符号文件：fig、sym、pms（例：圆.fig）</param>
        /// <param name="position">位置（经纬度数组）</param>
        /// <param name="trackType">轨迹类型</param>
        /// <param name="speed">船速</param>
        /// <param name="course">航向</param>
        /// <param name="heading">首向</param>
        /// <param name="id">符号id</param>
        /// <exception cref="InvalidOperationException">图层未初始化</exception>
        public uint AddSymbol(string symbolFile, LatLng position, TrackType trackType = TrackType.Surface,
            float speed = 0, float course = 0, float heading = 0,
            ScreenOffset? centerOffset = default,
            uint id = 0,
            bool isShow = true, bool isSelectable = true, bool isRotatable = true)
        {
            if (_handle is null || _handle.IsInvalid) throw new InvalidOperationException("Layer not initialized");
            // A null offset falls back to ScreenOffset.Auto, and the position is passed longitude
            // first, then latitude.
            var offset = centerOffset.GetValueOrDefault(ScreenOffset.Auto);
            return NativeEncSymbolLayer.AddSymbol(_handle, symbolFile, position.Lon, position.Lat, trackType, speed, course,
                heading, offset.X, offset.Y, id, isShow, isSelectable, isRotatable);
        }

        public bool SetLostSymbol(uint id, bool lost)
        {
            if (_handle is null || _handle.IsInvalid) return false;
            return NativeEncSymbolLayer.SetLostSymbol(_handle, id, lost);
        }

        public bool SetMinimapColor(uint id, uint color)
        {
            if (_handle is null || _handle.IsInvalid) return false;
            return NativeEncSymbolLayer.SetMinimapColor(_handle, id, color);
        }

        public bool SetSymbolExt(uint id, SymbolExtStyle extStyle, EncPaint? paint = null, PixelSize? size = default,
            float scale = StyleConstants.DEFAULT_SCALE,
            bool isShow = true)
        {
            if (_handle is null || _handle.IsInvalid) throw new InvalidOperationException("Layer not initialized");
            // A null size falls back to PixelSize.Auto, and its width and height are passed to the
            // native call.
            var symbolSize = size.GetValueOrDefault(PixelSize.Auto);
            var paintHandle = paint?.CreateHandle();
            // The try/finally disposes the paint handle even if the native call throws; extStyle
            // is cast to short for the native call.
            try
            {
                return NativeEncSymbolLayer.SetSymbolExtStyle(_handle, id, (short)extStyle, paintHandle, symbolSize.Width, symbolSize.Height,
                    scale, isShow);
            }
            finally
            {
                paintHandle?.Dispose();
            }
        }

        /// <summary>
        /// Takes the extension style as a raw short, unlike SetSymbolExt, which casts its
        /// SymbolExtStyle.
        /// </summary>
        public bool SetSymbolExtVisibility(uint id, short ext, bool show)
        {
            if (_handle is null || _handle.IsInvalid) return false;
            return NativeEncSymbolLayer.SetShowSymbolExtStyle(_handle, id, ext, show);
        }

        public bool SetSymbolExtBlinkMode(uint id, bool period)
        {
            if (_handle is null || _handle.IsInvalid) return false;
            return NativeEncSymbolLayer.SetPeriodSymbolExtStyle(_handle, id, period);
        }
    }
}
