/*
 * Describes a straight line between two geographic points, with optional arrowheads, serialized to
 * short JSON keys. BuildInternal takes the native handle of the layer, creates a native line from
 * the endpoints, the inherited identity, order, owner, paint and display flags, and then applies
 * the arrow settings to the created line.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject
{
    /// <summary>
    /// 线图形对象
    /// </summary>
    public record EncLine : EncObject
    {
        #region 属性
        /// <summary>
        /// 起点
        /// </summary>
        [JsonPropertyName("st")]
        public LatLng Start { get; set; }
        /// <summary>
        /// 终点
        /// </summary>
        [JsonPropertyName("ed")]
        public LatLng End { get; set; }
        /// <summary>
        /// 是否起点箭头
        /// </summary>
        [JsonPropertyName("stArr")]
        public bool IsStartArrow { get; set; } = false;
        /// <summary>
        /// 是否终点箭头
        /// </summary>
        [JsonPropertyName("edArr")]
        public bool IsEndArrow { get; set; } = false;
        /// <summary>
        /// 是否实心箭头
        /// </summary>
        [JsonPropertyName("fillArr")]
        public bool IsFilledArrow { get; set; } = false;
        /// <summary>
        /// 箭头大小(长度)
        /// </summary>
        [JsonPropertyName("arrSz")]
        public double ArrowHeadSize { get; set; } = 8.0;
        #endregion
        #region 构造函数
        public EncLine()
        {
        }
        /// <summary>
        /// Arguments come longitude first, but LatLng takes latitude first, so each pair is
        /// swapped; EncLine(120, 30, 121, 31) gives Start latitude 30, longitude 120.
        /// </summary>
        public EncLine(double lon1, double lat1, double lon2, double lat2)
        {
           Start = new LatLng(lat1, lon1);
            End = new LatLng(lat2, lon2);
        }

        #endregion
        #region 方法
        /// <summary>
        /// 构建线对象
        /// </summary>
        /// <param name="layer">外部图层</param>
        /// <param name="outObj">输出的线对象【intptr】</param>
        /// <returns>是否构建成功</returns>
        protected override bool BuildInternal(IChartLayer layer, out nint outObj)
        {
            outObj = nint.Zero;
            // The layer must be an EncLayer; any other IChartLayer makes this cast throw.
            var handle = ((EncLayer)layer).GetNativeHandle();
            // Returns false with outObj still zero when the layer has no usable native handle.
            if(handle == null||handle.IsInvalid)
                return false;
            // Without a paint the Null colour handle is passed; the using disposes the handle when
            // the method returns, after the native call.
            using var paintPtr = paint?.CreateHandle() ?? Infrastructure.Native.Handle.ColorInfoHandle.Null;
            outObj = NativeEncLayerObj.MakeLine(handle,
                Start.Lon,
                Start.Lat,
                End.Lon,
                End.Lat,
                ID,
                Order,
                _owner,
                paintPtr,
                IsShow,
                IsSelect
                );
            if (outObj != nint.Zero)
            {
                // Arrows are set only on a created line; the last argument is true when either end
                // has an arrow, and the size is narrowed to float.
                NativeEncLayerObj.SetArrowLine(outObj, (float)ArrowHeadSize, IsFilledArrow, IsStartArrow, IsEndArrow, IsStartArrow || IsEndArrow);
            }
            return outObj != nint.Zero;
        }
        #endregion
    }
}
