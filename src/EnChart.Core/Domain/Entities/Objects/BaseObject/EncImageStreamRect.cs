using EnChart.Core.Domain.Interfaces;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject
{
    /// <summary>
    /// 图形面状
    /// </summary>
    public record EncImageStreamRect : EncImageStreamBase
    {
        #region 属性
        /// <summary>
        /// 图像宽度
        /// </summary>
        [JsonPropertyName("width")]
        public int Width { get; set; }
        /// <summary>
        /// 图像高度
        /// </summary>
        [JsonPropertyName("height")]
        public int Height { get; set; }
        /// <summary>
        /// 左下角经度
        /// </summary>
        [JsonPropertyName("l")]
        public double L { get; set; }
        /// <summary>
        /// 左下角纬度
        /// </summary>
        [JsonPropertyName("t")]
        public double T { get; set; }
        /// <summary>
        /// 右上角经度
        /// </summary>
        [JsonPropertyName("r")]
        public double R { get; set; }
        /// <summary>
        /// 右上角纬度
        /// </summary>
        [JsonPropertyName("b")]
        public double B { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 内部构建对象
        /// </summary>
        /// <param name="layer">图层</param>
        /// <param name="outObj">输出对象</param>
        /// <returns>是否构建成功</returns>
        protected override bool BuildInternal(IChartLayer layer, out nint outObj)
        {
            outObj = nint.Zero;

            return false;
        }

        #endregion

    }
}
