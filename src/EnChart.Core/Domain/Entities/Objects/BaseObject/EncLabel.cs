/*
 * A chart text label that holds its text, position, encoding, anchor, size, hex color and index.
 * BuildInternal hands these values to the native layer to create a label and reports success when
 * a non-zero native object comes back.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using EnChart.Core.Shared.Util;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject
{
    /// <summary>
    /// 文本标签对象
    /// </summary>
    public record EncLabel : EncObject
    {
        #region 属性
        /// <summary>
        /// 文本内容
        /// </summary>
        [JsonPropertyName("text")]
        public string Text { get;set; }
        /// <summary>
        /// 文本位置
        /// </summary>
        [JsonPropertyName("position")]
        public LatLng Position { get;set; }
        /// <summary>
        /// 文本编码类型
        /// </summary>
        [JsonPropertyName("textType")]
        public TextEncoding TextType { get; set; }
        /// <summary>
        /// 文本位置
        /// </summary>
        [JsonPropertyName("textPosition")]
        public TextPosition TextPosition { get; set; }
        /// <summary>
        /// 文本大小
        /// </summary>
        [JsonPropertyName("textSize")]
        public short TextSize { get; set; }
        /// <summary>
        /// 文本颜色
        /// </summary>
        [JsonPropertyName("textColor")]
        public string TextColor { set; get; } = ColorConstants.BLACK_HEX; //默认黑色
        /// <summary>
        /// 文本索引，默认0
        /// </summary>
        [JsonPropertyName("index")]
        public int Index { set; get; } = 0;
        #endregion
        #region 构造函数
        public EncLabel()
        {
            // Position keeps its default value here.
            Text = string.Empty;
        }
        public EncLabel(string text, LatLng position)
        {
            // Null text is stored as an empty string, so Text is never null after construction.
            Text = text ?? string.Empty;
            Position = position;
        }

        public EncLabel(string text, double lon, double lat)
        {
            Text = text ?? string.Empty;
            // The parameters come in longitude, latitude order, but LatLng takes latitude first.
            Position = new LatLng(lat, lon);
        }
        #endregion
        #region 方法

        protected override bool BuildInternal(IChartLayer layer, out nint outObj)
        {
            outObj = nint.Zero;
            // Any layer that is not an EncLayer throws InvalidCastException here.
            var handle = ((EncLayer)layer).GetNativeHandle();
            // A missing or invalid native handle returns false, with outObj left at zero.
            if (handle == null || handle.IsInvalid)
                return false;
            // The using declaration disposes the color handle after MakeLabel returns. When paint
            // is null, ColorInfoHandle.Null is passed instead.
            using var paintPtr = paint?.CreateHandle() ?? Infrastructure.Native.Handle.ColorInfoHandle.Null;
            // The hex string, black by default, is converted to a packed ARGB value.
            uint color = ColorUtil.HexToArgb(this.TextColor);
            // TextType and TextPosition are narrowed to short for the native call.
            outObj = NativeEncLayerObj.MakeLabel(handle, _owner, Text, Index, Order, (short)TextType, (short)TextPosition, TextSize, color, paintPtr, IsShow);
            // Success means the native layer returned a non-zero object.
            return outObj != nint.Zero;
        }

        #endregion
    }
}
