/*
 * Describes a straight line between two points, with optional arrowheads, and builds it as a
 * native object on an EncLayer. BuildInternal first creates the line from the owner, coordinates,
 * unit, ID, order, paint and visibility, then applies arrow settings to the returned pointer.
 */
using EnChart.Core.Domain.Entities.Layers;
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
using EnChart.Core.Shared.Constants;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.Offset
{
    public record EncOffsetLine : EncObject
    {
        #region Kind
        [JsonPropertyName("startX")]
        public double StartX { get; set; } = 0;

        [JsonPropertyName("startY")]
        public double StartY { get; set; } = 0;

        [JsonPropertyName("endX")]
        public double EndX { get; set; } = 0;

        [JsonPropertyName("endY")]
        public double EndY { get; set; } = 0;

        [JsonPropertyName("unit")]
        public UnitType Unit { get; set; }

        [JsonPropertyName("isArrowFilled")]
        public bool IsArrowFilled { get; set; } = false;

        [JsonPropertyName("isStartArrow")]
        public bool IsStartArrow { get; set; } = false;

        [JsonPropertyName("isEndArrow")]
        public bool IsEndArrow { get; set; } = false;

        [JsonPropertyName("arrowHeadSize")]
        public float ArrowHeadSize { get; set; } = 8f;
        #endregion

        #region Build

        protected override bool BuildInternal(IChartLayer chartLayer, out nint outObj)
        {
            // The cast throws InvalidCastException if the layer passed in is not an EncLayer.
            var layer = (EncLayer)chartLayer;

            // Set before any return so that every failure path hands back a zero pointer.
            outObj = nint.Zero;

            var native = layer.GetNativeHandle();
            if (native == null || native.IsInvalid)
                return false;

            // Falls back to ColorInfoHandle.Null when paint is null, and the handle is disposed
            // when the method returns.
            using var color = paint?.CreateHandle() ?? ColorInfoHandle.Null;

            // 1. 오프셋 라인 생성
            outObj = NativeEncLayerObj.MakeLineOffset(
                native,
                _owner,
                StartX,
                StartY,
                EndX,
                EndY,
                (short)Unit,
                ID,
                Order,
                color,
                IsShow);

            // 2. 화살표 설정
            if (outObj != nint.Zero)
            {
                // Skipped when neither end has an arrow, so ArrowHeadSize and IsArrowFilled then
                // have no effect.
                if (IsStartArrow || IsEndArrow)
                {
                    NativeEncLayerObj.SetArrowLine(
                        outObj,
                        ArrowHeadSize,
                        IsArrowFilled,
                        IsStartArrow,
                        IsEndArrow,
                        IsShow);
                }
            }

            // True only when the native line was created, because the arrow call's outcome is not
            // checked.
            return outObj != nint.Zero;
        }
        #endregion
    }
}
