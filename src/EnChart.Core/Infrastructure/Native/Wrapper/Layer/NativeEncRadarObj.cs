using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle.Layer;
using EnChart.Core.Shared.Constants;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer;

/// <summary>
/// P/Invoke 방사형 객체 관리 인터페이스 (IEncRadarObj.h 참조)
/// </summary>
internal static class NativeEncRadarObj
{
    /// <summary>
    /// Order passed when no specific trail index is targeted. RemoveTrail defaults to it, while the
    /// other order-taking calls default to index 0, so the two defaults are not interchangeable.
    /// </summary>
    public const short OrderNone = -1;

    /// <summary>
    /// Flags cross the boundary as a short holding 1 or 0. Status comes back as a short, and the
    /// public wrappers count only values above zero as success, so zero and negative results both
    /// read as failure. ObjType and UnitType are narrowed to ushort and short, so their values must
    /// fit those widths.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_SetScanInfo(
        LayerHandle layer,
        uint id,
        float resolution,
        ushort type,
        short cnt,
        float radius,
        short unit,
        nint oc,
        short fShow);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_SetShowTrail(
        LayerHandle layer,
        uint id,
        short order,
        short fShow);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_SetFadeOut(
        LayerHandle layer,
        uint id,
        short fFadeout);

    /// <summary>
    /// SetTrailColor and SetPrevTrailColor share this signature. A null handle argument in the
    /// wrappers becomes ColorInfoHandle.Null and is sent as is rather than rejected.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_SetTrailColor(
        LayerHandle layer,
        uint id,
        short order,
        nint oc);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_SetPrevTrailColor(
        LayerHandle layer,
        uint id,
        short order,
        nint oc);

    /// <summary>
    /// refCnt and order are adjacent shorts, so swapping them still compiles and marshals without
    /// any error.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_SetTrailIntegrate(
        LayerHandle layer,
        uint id,
        short refCnt,
        short order,
        short fIntegrate);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_RemoveTrail(
        LayerHandle layer,
        uint id,
        short order);

    /// <summary>
    /// start and end are ushort, so negative bounds cannot be expressed; the wrappers forward both
    /// values unchanged.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_AddScanRange(
        LayerHandle layer,
        uint id,
        ushort start,
        ushort end,
        short fApply);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncRadarObj_RemoveScanRange(
        LayerHandle layer,
        uint id,
        ushort start,
        ushort end);

    /// <summary>
    /// Creation calls return a native object handle as nint, and the wrappers hand it back
    /// unchanged with no success test, unlike the short-returning setters. The parameter order must
    /// match the native signature exactly, since P/Invoke does not check argument types or counts.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern nint IEncRadarObj_MakeRadarByOwner(
        LayerHandle layer,
        uint owner,
        float range,
        short unit,
        ushort cycle,
        uint id,
        float trail,
        short fShow);

    /// <summary>
    /// lon comes before lat. Both are double, so passing them swapped yields a wrong position with
    /// no error.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern nint IEncRadarObj_MakeRadarByPosition(
        LayerHandle layer,
        double lon,
        double lat,
        float range,
        short unit,
        ushort cycle,
        uint id,
        float trail,
        short fShow);

    /// <summary>
    /// scan is a raw address read by the native side. sz is the samples per line and cnt the number
    /// of lines, so the buffer must cover what they describe; with byte samples, sz 512 and cnt 1
    /// need 512 bytes.
    /// </summary>
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern nint IEncRadarObj_MakeRadarDetectInfo(
        LayerHandle layer,
        uint id,
        float bearing,
        nint scan,
        ushort sz,
        short cnt,
        short order,
        short fMove);

    #region 공용 메서드
    /// <summary>
    /// 방사형 스캔 그리기 속성을 설정한다.
    /// </summary>
    /// <param name="layer">방사형 레이어</param>
    /// <param name="id">객체 ID</param>
    /// <param name="resolution">분해능 (cm)</param>
    /// <param name="type">스캔 객체 타입</param>
    /// <param name="count">스캔 라인 개수</param>
    /// <param name="radius">최대 탐지 거리</param>
    /// <param name="unit">거리 단위</param>
    /// <param name="colorHandle">색상 정보 핸들 (null 이면 기본 색상)</param>
    /// <param name="show">표시 여부</param>
    /// <returns>성공 여부</returns>
    public static bool SetScanInfo(LayerHandle layer, uint id, float resolution = 2500f,
        ObjType type = ObjType.Sector, short count = 3, float radius = 0f, UnitType unit = UnitType.M,
        Handle.ColorInfoHandle? colorHandle = null, bool show = true)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_SetScanInfo(layer, id, resolution, (ushort)type, count, radius, (short)unit, (nint)(colorHandle ?? Handle.ColorInfoHandle.Null), (short)(show ? 1 : 0)), "SetScanInfo") > 0;

    /// <summary>
    /// 트레일(잔상) 표시 여부를 설정한다.
    /// </summary>
    public static bool SetShowTrail(LayerHandle layer, uint id, short order = 0, bool show = true)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_SetShowTrail(layer, id, order, (short)(show ? 1 : 0)), "SetShowTrail") > 0;

    /// <summary>
    /// 방사형 Fade-out(점감) 여부를 설정한다.
    /// </summary>
    public static bool SetFadeOut(LayerHandle layer, uint id, bool fadeOut = true)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_SetFadeOut(layer, id, (short)(fadeOut ? 1 : 0)), "SetFadeOut") > 0;

    /// <summary>
    /// 트레일(잔상) 색상을 설정한다.
    /// </summary>
    public static bool SetTrailColor(LayerHandle layer, uint id, short order = 0, Handle.ColorInfoHandle? colorHandle = null)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_SetTrailColor(layer, id, order, (nint)(colorHandle ?? Handle.ColorInfoHandle.Null)), "SetTrailColor") > 0;

    /// <summary>
    /// 이전 방사형 스캔의 트레일(잔상) 색상을 설정한다.
    /// </summary>
    public static bool SetPrevTrailColor(LayerHandle layer, uint id, short order = 0, Handle.ColorInfoHandle? colorHandle = null)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_SetPrevTrailColor(layer, id, order, (nint)(colorHandle ?? Handle.ColorInfoHandle.Null)), "SetPrevTrailColor") > 0;

    /// <summary>
    /// 트레일(잔상) 중첩 표시 여부를 설정한다.
    /// </summary>
    public static bool SetTrailIntegrate(LayerHandle layer, uint id, short refCount = 1, short order = 0, bool integrate = false)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_SetTrailIntegrate(layer, id, refCount, order, (short)(integrate ? 1 : 0)), "SetTrailIntegrate") > 0;

    /// <summary>
    /// 트레일(잔상)을 제거한다.
    /// </summary>
    public static bool RemoveTrail(LayerHandle layer, uint id, short order = OrderNone)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_RemoveTrail(layer, id, order), "RemoveTrail") > 0;

    /// <summary>
    /// 선택적 방사형에 선택적 표출 구간을 등록한다.
    /// </summary>
    public static bool AddScanRange(LayerHandle layer, uint id, ushort start, ushort end, bool apply = true)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_AddScanRange(layer, id, start, end, (short)(apply ? 1 : 0)), "AddScanRange") > 0;

    /// <summary>
    /// 선택적 방사형에서 제외 구간을 등록한다.
    /// </summary>
    public static bool RemoveScanRange(LayerHandle layer, uint id, ushort start, ushort end)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_RemoveScanRange(layer, id, start, end), "RemoveScanRange") > 0;

    /// <summary>
    /// 선박 또는 항공기(GroupID) 위치에서 출발하는 방사형 객체를 생성한다.
    /// </summary>
    /// <param name="layer">방사형 레이어</param>
    /// <param name="owner">소유한 객체 아이디(선박, 항공기 등)</param>
    /// <param name="range">방사형 표출 범위</param>
    /// <param name="unit">거리 단위</param>
    /// <param name="cycle">회전 주기 (ms)</param>
    /// <param name="id">객체 ID</param>
    /// <param name="trail">트레일 비율 (0.0 ~ 1.0)</param>
    /// <param name="show">표시 여부</param>
    /// <returns>생성된 방사형 객체 핸들</returns>
    public static nint MakeRadarByOwner(LayerHandle layer, uint owner, float range = DistanceConstants.DEFAULT_RADAR_DETECTION_RANGE,
        UnitType unit = UnitType.M, ushort cycle = 2500, uint id = 0, float trail = OverlayConstants.DEFAULT_TRAIL_RATIO, bool show = true)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_MakeRadarByOwner(layer, owner, range, (short)unit, cycle, id, trail, (short)(show ? 1 : 0)), "MakeRadarByOwner");

    /// <summary>
    /// 특정 경도/위도 위치에서 출발하는 방사형 객체를 생성한다.
    /// </summary>
    /// <param name="layer">방사형 레이어</param>
    /// <param name="lon">경도</param>
    /// <param name="lat">위도</param>
    /// <param name="range">방사형 표출 범위</param>
    /// <param name="unit">거리 단위</param>
    /// <param name="cycle">회전 주기 (ms)</param>
    /// <param name="id">객체 ID</param>
    /// <param name="trail">트레일 비율 (0.0 ~ 1.0)</param>
    /// <param name="show">표시 여부</param>
    /// <returns>생성된 방사형 객체 핸들</returns>
    public static nint MakeRadarByPosition(LayerHandle layer, double lon, double lat, float range = DistanceConstants.DEFAULT_RADAR_DETECTION_RANGE,
        UnitType unit = UnitType.M, ushort cycle = 2500, uint id = 0, float trail = OverlayConstants.DEFAULT_TRAIL_RATIO, bool show = true)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_MakeRadarByPosition(layer, lon, lat, range, (short)unit, cycle, id, trail, (short)(show ? 1 : 0)), "MakeRadarByPosition");

    /// <summary>
    /// 스캔 데이터를 이용하여 방사형 객체를 생성한다.
    /// </summary>
    /// <param name="layer">방사형 레이어</param>
    /// <param name="id">객체 ID</param>
    /// <param name="bearing">방사 각도</param>
    /// <param name="scan">외부 스캔 데이터 포인터 (샘플 개수만큼 할당되어 있어야 함)</param>
    /// <param name="scanLineSize">스캔 샘플 개수 (스캔 라인 1개의 크기)</param>
    /// <param name="scanLineCount">스캔 라인 개수</param>
    /// <param name="order">스캔 순서 인덱스</param>
    /// <param name="move">중심점 이동 여부</param>
    /// <returns>생성된 방사형 객체 핸들</returns>
    public static nint MakeRadarDetectInfo(LayerHandle layer, uint id, float bearing,
        nint scan, ushort scanLineSize, short scanLineCount = 1, short order = 0, bool move = true)
        => PInvokeHelper.ExecuteSafe(() => IEncRadarObj_MakeRadarDetectInfo(layer, id, bearing, scan, scanLineSize, scanLineCount, order, (short)(move ? 1 : 0)), "MakeRadarDetectInfo");

    /// <summary>
    /// 스캔 데이터를 배열로 받아 네이티브 메모리에 고정(Pinning)한 뒤 방사형 객체를 생성한다.
    /// </summary>
    /// <param name="layer">방사형 레이어</param>
    /// <param name="id">객체 ID</param>
    /// <param name="bearing">방사 각도</param>
    /// <param name="scanData">스캔 데이터 바이트 배열 (샘플 개수만큼)</param>
    /// <param name="scanLineSize">스캔 샘플 개수 (스캔 라인 1개의 크기)</param>
    /// <param name="scanLineCount">스캔 라인 개수</param>
    /// <param name="order">스캔 순서 인덱스</param>
    /// <param name="move">중심점 이동 여부</param>
    /// <returns>생성된 방사형 객체 핸들</returns>
    public static nint MakeRadarDetectInfo(LayerHandle layer, uint id, float bearing,
        byte[] scanData, ushort scanLineSize, short scanLineCount = 1, short order = 0, bool move = true)
    {
        // Pinning stops the GC from moving scanData while native code reads it through the raw
        // address. An unpinned array could be relocated during the call.
        var gcHandle = GCHandle.Alloc(scanData, GCHandleType.Pinned);
        try
        {
            // The address is valid only until the handle is freed, so it must not be stored or
            // used after this call returns.
            return MakeRadarDetectInfo(layer, id, bearing, gcHandle.AddrOfPinnedObject(), scanLineSize, scanLineCount, order, move);
        }
        finally
        {
            // Free runs even when the call throws. A pinned handle that is never freed keeps the
            // array fixed in the heap.
            gcHandle.Free();
        }
    }
    #endregion
}
