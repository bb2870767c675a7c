/*
 * Exposes the native chart library's layer functions to managed code. Each private extern binds
 * one exported cdecl function. Each public static method checks the layer handle, calls one or
 * more of those functions through PInvokeHelper.ExecuteSafe, and turns the native short or uint
 * result into a bool, an ObjectStatus, an id, a count or an id array. Most bool results compare
 * the native short with zero, so only a positive value counts as success. The methods that return
 * id arrays make two native calls in a fixed order: first a count, then a fill into a managed
 * buffer of that size. A null or invalid handle either throws ArgumentException or returns a fixed
 * fallback value without reaching native code, depending on the method.
 */
using System;
using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer
{
    /// <summary>
    /// The class has no fields, so each method works only on the handle and the arguments it is
    /// given. Whatever a layer remembers between calls, such as its selection or its list of period
    /// objects, sits behind the handle on the native side.
    /// </summary>
    internal static class NativeEncLayer
    {
        #region 기본 속성

        /// <summary>
        /// Every binding names its export in EntryPoint and uses Cdecl, so the C# name may differ
        /// from the exported name, as the pointer overload of the type query below does. The layer
        /// id comes back as a 64-bit ulong.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_ID")]
        private static extern ulong IEncLayer_ID(LayerHandle handle);
        
        /// <summary>
        /// This type query takes the LayerHandle wrapper that the public GetLayerType(LayerHandle)
        /// overload passes in.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_Type")]
        private static extern short IEncLayer_Type(LayerHandle handle);
        
        /// <summary>
        /// This is a second binding to the same IEncLayer_Type export, taking a raw IntPtr. A
        /// caller that holds only a native layer pointer can read the type without first wrapping
        /// the pointer in a LayerHandle.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_Type")]
        private static extern short IEncLayer_Type_Ptr(IntPtr handle);

        /// <summary>
        /// Flags cross the boundary as short rather than bool, so each public wrapper converts its
        /// bool to (short)1 or (short)0 before calling.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SetShow")]
        private static extern short IEncLayer_SetShow(LayerHandle handle, short f_show);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_Show")]
        private static extern short IEncLayer_Show(LayerHandle handle);

        /// <summary>
        /// The id parameter here is declared ulong. The public wrappers accept uint, and the value
        /// widens implicitly at the call.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SetShowObject")]
        private static extern short IEncLayer_SetShowObject(LayerHandle handle, ulong id, short f_show);
        
        /// <summary>
        /// The WithOrder variants place order between id and the flag. Cdecl passes arguments by
        /// position, so this order must match the native prototype exactly.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SetShowObjectWithOrder")]
        private static extern short IEncLayer_SetShowObjectWithOrder(LayerHandle handle, ulong id, int order, short f_show);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_ShowObject")]
        private static extern short IEncLayer_ShowObject(LayerHandle handle, ulong id);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_ShowObjectWithOrder")]
        private static extern short IEncLayer_ShowObjectWithOrder(LayerHandle handle, ulong id, int order);

        /// <summary>
        /// Layer brightness and label brightness are set separately, each with a single float.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SetBrightness")]
        private static extern short IEncLayer_SetBrightness(LayerHandle handle, float bright);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SetLabelBrightness")]
        private static extern short IEncLayer_SetLabelBrightness(LayerHandle handle, float bright);

        /// <summary>
        /// The getters return the float directly, not a status code, so these two functions report
        /// no failure to the caller.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_Brightness")]
        private static extern float IEncLayer_Brightness(LayerHandle handle);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_LabelBrightness")]
        private static extern float IEncLayer_LabelBrightness(LayerHandle handle);
        #endregion
        
        #region Object
        
        /// <summary>
        /// This binding takes a pointer to an already created native object and returns the uint id
        /// the layer gives it.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_AddObject")]
        private static extern uint IEncLayer_AddObject(LayerHandle handle, IntPtr obj);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_RemoveObject")]
        private static extern short IEncLayer_RemoveObject(LayerHandle handle, uint id);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_RemoveObjectWithOrder")]
        private static extern short IEncLayer_RemoveObjectWithOrder(LayerHandle handle, uint id, int order);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_RemoveAllObject")]
        private static extern short IEncLayer_RemoveAllObject(LayerHandle handle);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SetAlphaObject")]
        private static extern short IEncLayer_SetAlphaObject(LayerHandle handle, uint id, float alpha);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SetBrightObject")]
        private static extern short IEncLayer_SetBrightObject(LayerHandle handle, uint id, float bright);

        /// <summary>
        /// ot is an object type filter. The public wrappers pass 0 unless the caller chooses
        /// another value.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_ObjectCount")]
        private static extern uint IEncLayer_ObjectCount(LayerHandle handle, short ot);

        /// <summary>
        /// A uint[] is blittable, so the marshaller pins it and passes a pointer to its first
        /// element. Native writes land directly in the managed array, and count tells the native
        /// side how many slots it may fill.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_ObjectId")]
        private static extern short IEncLayer_ObjectId(LayerHandle handle, uint[] ids, uint count, short ot);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_FindObject")]
        private static extern uint IEncLayer_FindObject(LayerHandle handle, uint id);

        /// <summary>
        /// Position and rectangle searches take int coordinates and a short type filter. The
        /// position search returns a single uint, and the rectangle search also returns a uint.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_FindObjectByPos")]
        private static extern uint IEncLayer_FindObjectByPos(LayerHandle handle, int x, int y, short type);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_FindObjectByRect")]
        private static extern uint IEncLayer_FindObjectByRect(LayerHandle handle, int left, int top, int right, int bottom, short type);
        
        /// <summary>
        /// This fill takes no coordinates or filter, only a buffer and its length. It reads back
        /// ids after a rectangle search rather than running a search itself.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_FindObjectId")]
        private static extern short IEncLayer_FindObjectId(LayerHandle handle, uint[] ids, uint count);

        /// <summary>
        /// Tracking has the same shape as FindObjectByPos: a point, a type filter and a uint
        /// result.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_TrackingObject")]
        private static extern uint IEncLayer_TrackingObject(LayerHandle handle, int x, int y, short type);

        /// <summary>
        /// fMulti carries the multiSelect flag as a short 0 or 1.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SelectObjectById")]
        private static extern short IEncLayer_SelectObjectById(LayerHandle handle, uint id, short fMulti);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SelectObjectByPos")]
        private static extern uint IEncLayer_SelectObjectByPos(LayerHandle handle, int x, int y, short type, short fMulti);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SelectObjectByRect")]
        private static extern uint IEncLayer_SelectObjectByRect(LayerHandle handle, int left, int top, int right, int bottom, short type, short fMulti);

        /// <summary>
        /// fDelete chooses whether clearing the selection also removes the object from the layer.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SelectClear")]
        private static extern short IEncLayer_SelectClear(LayerHandle handle, uint id, short fDelete);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SelectObjectCount")]
        private static extern uint IEncLayer_SelectObjectCount(LayerHandle handle);

        /// <summary>
        /// The selection fill follows the same buffer-and-count pattern as IEncLayer_ObjectId,
        /// without a type filter.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SelectObjectId")]
        private static extern short IEncLayer_SelectObjectId(LayerHandle handle, uint[] ids, uint count);
        #endregion

        #region Label

        /// <summary>
        /// A label is addressed by its owner object id, an order and an index.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_SetShowLabel")]
        private static extern short IEncLayer_SetShowLabel(LayerHandle handle, uint owner, int order, int index, short fShow);

        /// <summary>
        /// CharSet.Ansi applies to the attribute as a whole, but MarshalAs LPUTF8Str on label
        /// overrides it for that parameter. The text is therefore sent as a null-terminated UTF-8
        /// copy. oc is a raw pointer to a color info object.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_AddLabel", CharSet = CharSet.Ansi)]
        private static extern uint IEncLayer_AddLabel(LayerHandle handle, uint owner, [MarshalAs(UnmanagedType.LPUTF8Str)] string label, int index, int order,
            short type, short pos, short tsz, uint tcolor, IntPtr oc, short fShow);

        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_RemoveLabel")]
        private static extern short IEncLayer_RemoveLabel(LayerHandle handle, uint owner, int order, int index);
        #endregion

        #region PeriodObj

        /// <summary>
        /// dueTime and alpha are passed through unchanged from the public wrappers.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_AddPeriodObject")]
        private static extern short IEncLayer_AddPeriodObject(LayerHandle handle, uint id, uint dueTime, float alpha);

        /// <summary>
        /// The batch form sends an array and its length. The array is pinned for the call, just
        /// like the fill buffers.
        /// </summary>
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_AddPeriodObjects")]
        private static extern short IEncLayer_AddPeriodObjects(LayerHandle handle, uint[] ids, uint count, uint dueTime, float alpha);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_RemovePeriodObject")]
        private static extern short IEncLayer_RemovePeriodObject(LayerHandle handle, uint id);
        
        [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IEncLayer_RemoveAllPeriodObject")]
        private static extern short IEncLayer_RemoveAllPeriodObject(LayerHandle handle);
        #endregion

        #region Wrapper Method
        /// <summary>
        /// The property methods in this group throw ArgumentException on a null or invalid handle,
        /// while the object, label and period methods further down return a fallback value instead.
        /// </summary>
        public static UInt64 GetId(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                throw new ArgumentException("Invalid handle", nameof(handle));

            // The lambda's result is returned through ExecuteSafe to the caller. nameof(GetId) is
            // passed along so PInvokeHelper knows which wrapper made the call, and every method
            // below repeats this pattern.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_ID(handle);
            }, nameof(GetId));
        }
        
        /// <summary>
        /// 레이어 타입 가져오기
        /// </summary>
        public static short GetLayerType(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                throw new ArgumentException("Invalid handle", nameof(handle));

            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_Type(handle);
            }, nameof(GetLayerType));
        }

        /// <summary>
        /// 레이어 타입 가져오기
        /// </summary>
        public static short GetLayerType(IntPtr handle)
        {
            // The pointer overload can only check for IntPtr.Zero. Any non-zero value is passed
            // straight to native code.
            if (handle == IntPtr.Zero)
                throw new ArgumentException("Invalid handle", nameof(handle));

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // This overload calls the IntPtr binding, so no LayerHandle is built or needed.
                return IEncLayer_Type_Ptr(handle);
            }, nameof(GetLayerType));
        }

        /// <summary>
        /// 레이어 표시 설정
        /// </summary>
        public static bool SetShow(LayerHandle handle, bool show)
        {
            if (handle == null || handle.IsInvalid)
                throw new ArgumentException("Invalid handle", nameof(handle));

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // true maps to 1 and false to 0. The native short is compared with zero after
                // ExecuteSafe returns, so both 0 and negative results read as false.
                return IEncLayer_SetShow(handle, (short)(show ? 1 : 0));
            }, nameof(SetShow)) > 0;
        }

        /// <summary>
        /// 레이어 표시 상태 조회
        /// </summary>
        public static bool Show(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                throw new ArgumentException("Invalid handle", nameof(handle));

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // This only reads the current state. Any positive native value means the layer is
                // shown.
                return IEncLayer_Show(handle);
            }, nameof(Show)) > 0;
        }

        /// <summary>
        /// 레이어에 있는 특정 오브젝트 표시 여부 설정
        /// </summary>
        public static ObjectStatus SetShowObject(LayerHandle handle, uint id, bool show)
        {
            // An invalid handle returns NotFound without calling native code, so the caller cannot
            // tell a bad handle from a missing object.
            if (handle == null || handle.IsInvalid)
                return ObjectStatus.NotFound;

            // The native short is cast straight to ObjectStatus. A value with no matching enum
            // member comes through as an unnamed enum value, not as an exception.
            return (ObjectStatus)PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_SetShowObject(handle, id, (short)(show ? 1 : 0));
            }, nameof(SetShowObject));
        }

        /// <summary>
        /// 레이어에 있는 특정 오브젝트 표시 여부 설정 (순서 지정)
        /// </summary>
        public static ObjectStatus SetShowObject(LayerHandle handle, uint id, int order, bool show)
        {
            // This order overload uses the same NotFound fallback and the same cast. It differs
            // from the overload above only in sending order to the WithOrder export.
            if (handle == null || handle.IsInvalid)
                return ObjectStatus.NotFound;

            return (ObjectStatus)PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_SetShowObjectWithOrder(handle, id, order, (short)(show ? 1 : 0));
            }, nameof(SetShowObject));
        }

        /// <summary>
        /// 레이어에 있는 오브젝트의 표시 여부 확인
        /// </summary>
        public static ObjectStatus GetShowObject(LayerHandle handle, uint id)
        {
            // The getters return the native status as ObjectStatus rather than a bool, so callers
            // see more than shown or hidden.
            if (handle == null || handle.IsInvalid)
                return ObjectStatus.NotFound;

            return (ObjectStatus)PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_ShowObject(handle, id);
            }, nameof(GetShowObject));
        }

        /// <summary>
        /// 레이어에 있는 오브젝트의 표시 여부 확인 (순서 지정)
        /// </summary>
        public static ObjectStatus GetShowObject(LayerHandle handle, uint id, int order)
        {
            // order is sent unchanged, and no range check is done here.
            if (handle == null || handle.IsInvalid)
                return ObjectStatus.NotFound;

            return (ObjectStatus)PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_ShowObjectWithOrder(handle, id, order);
            }, nameof(GetShowObject));
        }

        /// <summary>
        /// 레이어 밝기 설정
        /// </summary>
        public static bool SetBrightness(LayerHandle handle, float bright)
        {
            if (handle == null || handle.IsInvalid)
                throw new ArgumentException("Invalid handle", nameof(handle));

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // bright is forwarded without clamping, so any range the native side expects must
                // be kept by the caller.
                return IEncLayer_SetBrightness(handle, bright);
            }, nameof(SetBrightness)) > 0;
        }

        /// <summary>
        /// 레이어 라벨 밝기 설정
        /// </summary>
        public static bool SetLabelBrightness(LayerHandle handle, float bright)
        {
            if (handle == null || handle.IsInvalid)
                throw new ArgumentException("Invalid handle", nameof(handle));

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // Label brightness is stored apart from layer brightness. Setting one does not
                // call the other's export.
                return IEncLayer_SetLabelBrightness(handle, bright);
            }, nameof(SetLabelBrightness)) > 0;
        }

        /// <summary>
        /// 레이어 밝기 확인
        /// </summary>
        public static float GetBrightness(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                throw new ArgumentException("Invalid handle", nameof(handle));

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The float is returned exactly as the native side gives it, with no conversion or
                // range check.
                return IEncLayer_Brightness(handle);
            }, nameof(GetBrightness));
        }

        /// <summary>
        /// 레이어 라벨 밝기 확인
        /// </summary>
        public static float GetLabelBrightness(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                throw new ArgumentException("Invalid handle", nameof(handle));

            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_LabelBrightness(handle);
            }, nameof(GetLabelBrightness));
        }

        /// <summary>
        /// 오브젝트 추가 (IEncObject* 포인터 전달 필요)
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="obj">IEncObject* 네이티브 포인터</param>
        /// <returns>추가된 객체의 ID</returns>
        public static uint AddObject(LayerHandle handle, IntPtr obj)
        {
            // An invalid handle yields UInt32.MaxValue rather than 0, so callers must test for
            // that value to detect this case.
            if (handle == null || handle.IsInvalid)
                return UInt32.MaxValue;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // obj is passed as given, and a zero pointer is not rejected here.
                return IEncLayer_AddObject(handle, obj);
            }, nameof(AddObject));
        }

        /// <summary>
        /// ID로 오브젝트 제거
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID</param>
        public static bool RemoveObject(LayerHandle handle, uint id)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // A positive native short means success. Zero or a negative value gives false, as
                // does an invalid handle, so false does not say which case happened.
                return IEncLayer_RemoveObject(handle, id);
            }, nameof(RemoveObject)) > 0;
        }

        /// <summary>
        /// 오브젝트 제거 (순서 지정)
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID</param>
        /// <param name="order">순서</param>
        public static bool RemoveObject(LayerHandle handle, uint id, int order)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The order overload only changes the export called. The result is read the same
                // way.
                return IEncLayer_RemoveObjectWithOrder(handle, id, order);
            }, nameof(RemoveObject)) > 0;
        }

        /// <summary>
        /// 레이어의 모든 오브젝트 제거
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        public static bool RemoveAllObjects(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // This clears the layer's objects through a single native call. Objects in the
                // period list or the selection are not touched by any managed step here.
                return IEncLayer_RemoveAllObject(handle);
            }, nameof(RemoveAllObjects)) > 0;
        }

        /// <summary>
        /// 오브젝트 투명도 설정
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID</param>
        /// <param name="alpha">투명도 (0.0 ~ 1.0)</param>
        public static bool SetAlphaObject(LayerHandle handle, uint id, float alpha)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // alpha is forwarded without clamping, so keeping it within 0.0 to 1.0 is the
                // caller's job.
                return IEncLayer_SetAlphaObject(handle, id, alpha);
            }, nameof(SetAlphaObject)) > 0;
        }

        /// <summary>
        /// 객체 밝기 설정
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID</param>
        /// <param name="bright">밝기 (음수: 어둡게, 양수: 밝게)</param>
        public static bool SetBrightObject(LayerHandle handle, uint id, float bright)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // bright goes to native code as given, negative values included.
                return IEncLayer_SetBrightObject(handle, id, bright);
            }, nameof(SetBrightObject)) > 0;
        }

        /// <summary>
        /// 오브젝트 개수 조회
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="objectType">오브젝트 타입 (선택적, 기본값 전체)</param>
        public static uint GetObjectCount(LayerHandle handle, short objectType = 0)
        {
            // An invalid handle returns 0, the same value as an empty layer, so a zero count alone
            // does not show that the handle was valid.
            if (handle == null || handle.IsInvalid)
                return 0;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_ObjectCount(handle, objectType);
            }, nameof(GetObjectCount));
        }

        /// <summary>
        /// 오브젝트 ID 배열 조회
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="objectType">오브젝트 타입 (선택적, 기본값 전체)</param>
        public static uint[] GetObjectIds(LayerHandle handle, short objectType = 0)
        {
            if (handle == null || handle.IsInvalid)
                return Array.Empty<uint>();

            // The count is fetched with the same objectType as the fill below, so the buffer
            // matches what the fill may write. This count call repeats the handle check, and if it
            // returns 0 no array is allocated.
            var count = GetObjectCount(handle, objectType);
            if (count == 0)
                return Array.Empty<uint>();

            // For example, with 3 objects of the requested type the buffer is new uint[3] and
            // count 3 is passed, so the native side may write ids[0] through ids[2].
            uint[] ids = new uint[count];

            // The count and the fill are two separate native calls, so each one sees the layer as
            // it is at the moment it runs.
            short res = PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_ObjectId(handle, ids, count, objectType);
            }, nameof(GetObjectIds));

            // If the fill returns 0 or less, the buffer is dropped and an empty array is returned,
            // so a failed fill never hands out a partly written buffer.
            return res > 0 ? ids : Array.Empty<uint>();
        }

        /// <summary>
        /// ID로 오브젝트를 찾음
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID</param>
        public static bool FindObject(LayerHandle handle, uint id)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The native result is a uint, so success is tested with != 0 rather than > 0, and
                // any non-zero value reads as found.
                return IEncLayer_FindObject(handle, id);
            }, nameof(FindObject)) != 0;
        }

        /// <summary>
        /// 좌표(x,y)가 위치하는 오브젝트 ID 조회
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="type">대상 오브젝트 (None: 전체, EchartObject: 차트만 대상)</param>
        public static uint FindObjectByPosition(LayerHandle handle, int x, int y, short type = 0)
        {
            // Position lookups return an id, so an invalid handle is signalled with
            // UInt32.MaxValue. The rectangle lookups below return a count and use 0 instead.
            if (handle == null || handle.IsInvalid)
                return UInt32.MaxValue;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_FindObjectByPos(handle, x, y, type);
            }, nameof(FindObjectByPosition));
        }

        /// <summary>
        /// 특정 영역(left, top, right, bottom)에 포함된 오브젝트 개수 조회
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="left">영역 시작 X좌표</param>
        /// <param name="top">영역 시작 Y좌표</param>
        /// <param name="right">영역 끝 X좌표</param>
        /// <param name="bottom">영역 끝 Y좌표</param>
        /// <param name="type">대상 오브젝트 (None: 전체, EchartObject: 차트만 대상)</param>
        public static uint FindObjectByRect(LayerHandle handle, int left, int top, int right, int bottom, short type = 0)
        {
            if (handle == null || handle.IsInvalid)
                return 0;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // The returned number of matches is meant to be passed as count to
                // GetFindObjectIds to read the matching ids.
                return IEncLayer_FindObjectByRect(handle, left, top, right, bottom, type);
            }, nameof(FindObjectByRect));
        }

        /// <summary>
        /// 찾은 오브젝트 ID 배열 조회
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="count">조회된 개수</param>
        public static uint[] GetFindObjectIds(LayerHandle handle, uint count)
        {
            // A zero count returns early before any allocation, which also covers a rectangle
            // search that found nothing.
            if (handle == null || handle.IsInvalid || count == 0)
                return Array.Empty<uint>();

            // The caller's count sets both the buffer length and the limit given to native code,
            // so a successful result always has exactly count elements.
            uint[] buffer = new uint[count];
            short res = PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_FindObjectId(handle, buffer, count);
            }, nameof(GetFindObjectIds));
            // As in GetObjectIds, a non-positive native result throws the buffer away and returns
            // an empty array.
            return res > 0 ? buffer : Array.Empty<uint>();
        }

        /// <summary>
        /// 좌표(x,y) 위치에 있는 오브젝트 ID 조회
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="x">x 좌표</param>
        /// <param name="y">y 좌표</param>
        /// <param name="type">대상 오브젝트 (None: 전체, EchartObject: 차트만 대상)</param>
        public static uint TrackingObject(LayerHandle handle, int x, int y, short type = 0)
        {
            // Tracking uses the same UInt32.MaxValue fallback as the position search.
            if (handle == null || handle.IsInvalid)
                return UInt32.MaxValue;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_TrackingObject(handle, x, y, type);
            }, nameof(TrackingObject));
        }

        /// <summary>
        /// ID로 오브젝트 선택
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID</param>
        /// <param name="multiSelect">다중 선택 여부</param>
        public static bool SelectObject(LayerHandle handle, uint id, bool multiSelect = false)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // By default multiSelect is false, so 0 is sent.
                return IEncLayer_SelectObjectById(handle, id, (short)(multiSelect ? 1 : 0));
            }, nameof(SelectObject)) > 0;
        }

        /// <summary>
        /// 좌표(x,y) 위치의 오브젝트 선택
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="x">x 좌표</param>
        /// <param name="y">y 좌표</param>
        /// <param name="type">대상 오브젝트 (None: 전체, EchartObject: 차트만 대상)</param>
        /// <param name="multiSelect">다중 선택 여부</param>
        public static uint SelectObjectByPosition(LayerHandle handle, int x, int y, short type = 0, bool multiSelect = false)
        {
            // This method returns the selected id, or UInt32.MaxValue for an invalid handle, in
            // the same way as FindObjectByPosition.
            if (handle == null || handle.IsInvalid)
                return UInt32.MaxValue;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_SelectObjectByPos(handle, x, y, type, (short)(multiSelect ? 1 : 0));
            }, nameof(SelectObjectByPosition));
        }

        /// <summary>
        /// 특정 영역(left, top, right, bottom) 내 오브젝트 선택
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="left">영역 시작 X좌표</param>
        /// <param name="top">영역 시작 Y좌표</param>
        /// <param name="right">영역 끝 X좌표</param>
        /// <param name="bottom">영역 끝 Y좌표</param>
        /// <param name="type">대상 오브젝트 (None: 전체, EchartObject: 차트만 대상)</param>
        /// <param name="multiSelect">다중 선택 여부</param>
        public static uint SelectObjectByRect(LayerHandle handle, int left, int top, int right, int bottom, short type = 0, bool multiSelect = false)
        {
            // The rectangle selection returns a count, so an invalid handle gives 0.
            if (handle == null || handle.IsInvalid)
                return 0;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_SelectObjectByRect(handle, left, top, right, bottom, type, (short)(multiSelect ? 1 : 0));
            }, nameof(SelectObjectByRect));
        }

        /// <summary>
        /// 선택된 오브젝트 해제 또는 삭제
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID (0이면 전체 선택 해제)</param>
        /// <param name="deleteObject">레이어에서 오브젝트 삭제 여부</param>
        public static bool SelectClear(LayerHandle handle, uint id = 0, bool deleteObject = false)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // With the defaults, id 0 and flag 0 are sent. deleteObject true sends 1 instead.
                return IEncLayer_SelectClear(handle, id, (short)(deleteObject ? 1 : 0));
            }, nameof(SelectClear)) > 0;
        }

        /// <summary>
        /// 선택된 오브젝트 개수 조회
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        public static uint GetSelectObjectCount(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                return 0;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // This count decides the buffer size in GetSelectObjectIds, so both must be read
                // from the same selection.
                return IEncLayer_SelectObjectCount(handle);
            }, nameof(GetSelectObjectCount));
        }

        /// <summary>
        /// 선택된 오브젝트 ID 배열 조회
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        public static uint[] GetSelectObjectIds(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                return Array.Empty<uint>();

            // This is the same count-then-fill sequence as GetObjectIds, but with no type filter.
            // For example, 2 selected objects give a buffer of 2 and a count of 2.
            var count = GetSelectObjectCount(handle);
            if (count == 0)
                return Array.Empty<uint>();

            uint[] ids = new uint[count];
            short res = PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_SelectObjectId(handle, ids, count);
            }, nameof(GetSelectObjectIds));

            // A non-positive fill result returns an empty array instead of the buffer.
            return res > 0 ? ids : Array.Empty<uint>();
        }
        #endregion

        #region Label 관련
        /// <summary>
        /// 라벨 표시 여부 설정
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="ownerId">소유 오브젝트 ID</param>
        /// <param name="order">순서 (-1: 전체)</param>
        /// <param name="index">라벨 인덱스 (-1: 전체)</param>
        /// <param name="show">표시 여부</param>
        public static bool SetShowLabel(LayerHandle handle, uint ownerId, int order = -1, int index = -1, bool show = true)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // With every default left in place, the call sends order -1, index -1 and a show
                // flag of 1.
                return IEncLayer_SetShowLabel(handle, ownerId, order, index, (short)(show ? 1 : 0));
            }, nameof(SetShowLabel)) > 0;
        }

        /// <summary>
        /// 라벨 추가
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="ownerId">소유 오브젝트 ID</param>
        /// <param name="label">표시 텍스트</param>
        /// <param name="index">라벨 인덱스</param>
        /// <param name="order">순서</param>
        /// <param name="textType">텍스트 유형</param>
        /// <param name="position">라벨 위치</param>
        /// <param name="textSize">텍스트 크기</param>
        /// <param name="textColor">텍스트 색상</param>
        /// <param name="backgroundColorHandle">배경 색상 핸들</param>
        /// <param name="show">표시 여부</param>
        public static uint AddLabel(LayerHandle handle, uint ownerId, string label, int index = 0, int order = -1,
            short textType = 0, short position = 0, short textSize = 0, uint textColor = ColorConstants.DEFAULT_TEXT_COLOR,
            ColorInfoHandle? backgroundColorHandle = null, bool show = true)
        {
            // An invalid handle gives UInt32.MaxValue, the same sentinel AddObject uses.
            if (handle == null || handle.IsInvalid)
                return UInt32.MaxValue;

            // A null backgroundColorHandle is replaced by ColorInfoHandle.Null before the explicit
            // IntPtr conversion, so the native call always receives a pointer value for oc.
            return PInvokeHelper.ExecuteSafe(() =>
            {
                // index goes before order here, matching the native prototype. Both are int, so
                // swapping them would still compile and would send the wrong values.
                return IEncLayer_AddLabel(handle, ownerId, label, index, order, textType, position, textSize, textColor,
                    (IntPtr)(backgroundColorHandle ?? ColorInfoHandle.Null), (short)(show ? 1 : 0));
            }, nameof(AddLabel));
        }

        /// <summary>
        /// 라벨 제거
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="ownerId">소유 오브젝트 ID</param>
        /// <param name="order">순서 (-1: 전체)</param>
        /// <param name="index">라벨 인덱스 (-1: 전체)</param>
        public static bool RemoveLabel(LayerHandle handle, uint ownerId, int order = -1, int index = -1)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // -1 for order or index is forwarded as is, and this wrapper gives it no special
                // handling.
                return IEncLayer_RemoveLabel(handle, ownerId, order, index);
            }, nameof(RemoveLabel)) > 0;
        }
        #endregion

        #region PeriodObj 관련
        /// <summary>
        /// 깜빡이는 오브젝트 추가
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID</param>
        /// <param name="dueTime">깜빡임 딜레이 (밀리초)</param>
        /// <param name="alpha">투명도 (0.0 ~ 1.0)</param>
        public static bool AddPeriodObject(LayerHandle handle, uint id, uint dueTime = 10, float alpha = 0f)
        {
            // dueTime defaults to 10 and alpha to 0f, and both are forwarded as given.
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                return IEncLayer_AddPeriodObject(handle, id, dueTime, alpha);
            }, nameof(AddPeriodObject)) > 0;
        }

        /// <summary>
        /// 여러 깜빡이는 오브젝트 추가
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="ids">오브젝트 ID 배열</param>
        /// <param name="dueTime">깜빡임 딜레이 (밀리초)</param>
        /// <param name="alpha">투명도 (0.0 ~ 1.0)</param>
        public static bool AddPeriodObjects(LayerHandle handle, uint[] ids, uint dueTime = 10, float alpha = 0f)
        {
            // A null or empty ids array returns false before any native call, so this method never
            // sends a zero count.
            if (handle == null || handle.IsInvalid || ids == null || ids.Length == 0)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // ids.Length is cast to uint and sent as the count. For example, three ids send a
                // count of 3, and the native side reads ids[0] through ids[2].
                return IEncLayer_AddPeriodObjects(handle, ids, (uint)ids.Length, dueTime, alpha);
            }, nameof(AddPeriodObjects)) > 0;
        }

        /// <summary>
        /// 깜빡이는 오브젝트 제거
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        /// <param name="id">오브젝트 ID</param>
        public static bool RemovePeriodObject(LayerHandle handle, uint id)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // Removing one period object only touches the period list, not the object in the
                // layer, as far as this wrapper's calls go.
                return IEncLayer_RemovePeriodObject(handle, id);
            }, nameof(RemovePeriodObject)) > 0;
        }

        /// <summary>
        /// 모든 깜빡이는 오브젝트 제거
        /// </summary>
        /// <param name="handle">레이어 핸들</param>
        public static bool RemoveAllPeriodObject(LayerHandle handle)
        {
            if (handle == null || handle.IsInvalid)
                return false;

            return PInvokeHelper.ExecuteSafe(() =>
            {
                // This clears the period list through one native call. A positive result means
                // success.
                return IEncLayer_RemoveAllPeriodObject(handle);
            }, nameof(RemoveAllPeriodObject)) > 0;
        }
        #endregion
    }
}
