/*
 * Wraps the native layer-editing entry points of EnChart.Native as static methods that each take a
 * LayerHandle plus integer x/y coordinates, ids or text settings. Every public method follows one
 * pattern. It rejects a null or invalid handle, then passes a lambda that calls the private
 * extern, together with its own name, to PInvokeHelper.ExecuteSafe, and returns that result
 * unchanged. The class has no fields, so any state of an object being created, selected or edited
 * lives in the native layer behind the handle. No call order between the Begin methods, the point
 * and move operations and End is enforced here.
 */
using System;
using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer
{
    /// <summary>
    /// P/Invoke declarations for IEncLayerEdit interface - Native editing operations
    /// 直接调用 EnChart.Native.dll 中的 IEncLayerEdit_ 方法
    /// </summary>
    internal static class NativeEncLayerEdit
    {
        /// <summary>
        /// 开始添加一个新对象
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_BeginNew(
            LayerHandle layer,
            int x, int y,
            short type,
            IntPtr oc,
            uint id);

        /// <summary>
        /// 开始添加文本对象
        /// </summary>
        [DllImport("EnChart.Native", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_BeginNewText(
            LayerHandle layer,
            int x, int y,
            [MarshalAs(UnmanagedType.LPUTF8Str)] string text,
            IntPtr oc,
            uint id,
            short textType,
            short textPos,
            short textSize,
            uint textColor);

        /// <summary>
        /// 开始编辑已选中的对象
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_BeginEdit(
            LayerHandle layer,
            uint id,
            int x, int y,
            IntPtr oc);

        /// <summary>
        /// 根据坐标点选中添加的对象
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_Select(LayerHandle layer, int x, int y);
        
        /// <summary>
        /// 选中的对象进行移动
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_Move(LayerHandle layer, int x, int y);
        
        /// <summary>
        /// 给对象添加点
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_AddPoint(LayerHandle layer, int x, int y);
        
        /// <summary>
        /// 给对象插入点
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_InsertPoint(LayerHandle layer, int x, int y);
        
        /// <summary>
        /// 删除对象中的某个点
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_RemovePoint(LayerHandle layer);
        
        /// <summary>
        /// 删除对象
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern short IEncLayerEdit_Remove(LayerHandle layer);
        
        /// <summary>
        /// 结束添加或编辑
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IEncLayerEdit_End(LayerHandle layer);

        /// <summary>
        /// Safe wrapper for BeginNew
        /// </summary>
        public static short BeginNew(LayerHandle layer, int x, int y, short type, IntPtr oc, uint id = 0)
        {
            // A null reference and a handle whose IsInvalid is true both raise
            // ArgumentNullException, so the exception type does not tell the two cases apart, and
            // no native code runs in either case.
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            // The native short status is returned as is: nothing here maps negative values to
            // exceptions, so callers must inspect the result themselves. id is 0 when omitted.
            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_BeginNew(layer, x, y, type, oc, id), nameof(BeginNew));
        }

        /// <summary>
        /// Safe wrapper for BeginNewText
        /// </summary>
        public static short BeginNewText(
            LayerHandle layer,
            int x, int y,
            string text,
            IntPtr oc = default,
            uint id = 0,
            short textType = 0,
            short textPos = 0,
            short textSize = 12,
            uint textColor = ColorConstants.DEFAULT_TEXT_COLOR)
        {
            // Only the handle is validated; text is passed on without a null or empty check.
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            // The text argument is marshalled as UTF-8 because its MarshalAs(LPUTF8Str) attribute
            // takes precedence over the Ansi CharSet on the declaration. Omitted arguments reach
            // native as oc = IntPtr.Zero, id = 0, textType = 0, textPos = 0, textSize = 12 and
            // textColor = ColorConstants.DEFAULT_TEXT_COLOR.
            return PInvokeHelper.ExecuteSafe(() =>
                IEncLayerEdit_BeginNewText(layer, x, y, text, oc, id, textType, textPos, textSize, textColor), nameof(BeginNewText));
        }

        /// <summary>
        /// Safe wrapper for BeginEdit
        /// </summary>
        public static short BeginEdit(LayerHandle layer, uint id, int x, int y, IntPtr oc)
        {
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            // The id comes before the coordinates here, matching the extern signature, whereas
            // BeginNew takes it last.
            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_BeginEdit(layer, id, x, y, oc), nameof(BeginEdit));
        }

        /// <summary>
        /// Safe wrapper for Select
        /// </summary>
        public static short Select(LayerHandle layer, int x, int y)
        {
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            // Select, Move, AddPoint and InsertPoint share one shape: a handle and a single x/y
            // pair, with the native short result passed back unchanged.
            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_Select(layer, x, y), nameof(Select));
        }

        /// <summary>
        /// Safe wrapper for Move
        /// </summary>
        public static short Move(LayerHandle layer, int x, int y)
        {
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_Move(layer, x, y), nameof(Move));
        }

        /// <summary>
        /// Safe wrapper for AddPoint
        /// </summary>
        public static short AddPoint(LayerHandle layer, int x, int y)
        {
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_AddPoint(layer, x, y), nameof(AddPoint));
        }

        /// <summary>
        /// Safe wrapper for InsertPoint
        /// </summary>
        public static short InsertPoint(LayerHandle layer, int x, int y)
        {
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_InsertPoint(layer, x, y), nameof(InsertPoint));
        }

        /// <summary>
        /// Safe wrapper for RemovePoint
        /// </summary>
        public static short RemovePoint(LayerHandle layer)
        {
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            // RemovePoint and Remove pass no coordinates or id, so their target must come from
            // state the native layer already holds for this handle.
            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_RemovePoint(layer), nameof(RemovePoint));
        }

        /// <summary>
        /// Safe wrapper for Remove
        /// </summary>
        public static short Remove(LayerHandle layer)
        {
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_Remove(layer), nameof(Remove));
        }

        /// <summary>
        /// Safe wrapper for End
        /// </summary>
        public static uint End(LayerHandle layer)
        {
            if (layer == null || layer.IsInvalid)
                throw new ArgumentNullException(nameof(layer));

            // End is the only wrapper that returns uint rather than short. That value is passed
            // back from native unchanged and, like the others, is not checked for failure here.
            return PInvokeHelper.ExecuteSafe(() => IEncLayerEdit_End(layer), nameof(End));
        }
    }
}
