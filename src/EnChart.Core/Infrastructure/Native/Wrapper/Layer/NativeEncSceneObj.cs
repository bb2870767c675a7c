using System.Runtime.InteropServices;
using EnChart.Core.Infrastructure.Native.Handle.Layer;

namespace EnChart.Core.Infrastructure.Native.Wrapper.Layer;

/// <summary>
/// P/Invoke 장면(Scene) 객체 조작 인터페이스 (IEncSceneObj.h 참조)
/// </summary>
internal static class NativeEncSceneObj
{
    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncSceneObj_SetDuetime(
        LayerHandle layer, 
        uint id,
        int duetime);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IEncSceneObj_Duetime(
        LayerHandle layer, 
        uint id);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncSceneObj_Add(
        LayerHandle layer, 
        uint id,
        nint scene);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncSceneObj_RemoveByPos(
        LayerHandle layer, 
        uint id,
        short pos);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncSceneObj_RemoveById(
        LayerHandle layer, 
        uint id,
        uint sceneId);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern short IEncSceneObj_Insert(
        LayerHandle layer, 
        uint id,
        short pos,
        nint scene);

    [DllImport("EnChart.Native", CallingConvention = CallingConvention.Cdecl)]
    private static extern nint IEncSceneObj_MakeScene(
        LayerHandle layer, 
        uint id,
        int duetime,
        short fShow);

    #region 공용 메서드

    /// <summary>
    /// 핸들이 가리키는 장면의 재생 시간을 설정한다.
    /// </summary>
    public static bool SetDuetime(LayerHandle layer, uint id, int duetime = 10)
        => PInvokeHelper.ExecuteSafe(() => IEncSceneObj_SetDuetime(layer, id, duetime), "SetDuetime") > 0;

    /// <summary>
    /// 장면의 설정된 Duetime을 반환한다. 반환값이 -1이면 Duetime 무시됨을 의미한다.
    /// </summary>
    public static int GetDuetime(LayerHandle layer, uint id)
        => PInvokeHelper.ExecuteSafe(() => IEncSceneObj_Duetime(layer, id), "GetDuetime");

    /// <summary>
    /// 장면의 끝에 표출될 장면을 추가한다.
    /// </summary>
    public static bool Add(LayerHandle layer, uint id, nint scene)
        => PInvokeHelper.ExecuteSafe(() => IEncSceneObj_Add(layer, id, scene), "Add") > 0;

    /// <summary>
    /// 장면에 등록된 표출 장면을 삭제한다.
    /// </summary>
    public static bool RemoveByPosition(LayerHandle layer, uint id, short position)
        => PInvokeHelper.ExecuteSafe(() => IEncSceneObj_RemoveByPos(layer, id, position), "RemoveByPosition") > 0;

    /// <summary>
    /// 장면에 등록된 모든 장면 중에서 특정 오브젝트 ID를 삭제한다.
    /// </summary>
    public static bool RemoveById(LayerHandle layer, uint id, uint sceneId)
        => PInvokeHelper.ExecuteSafe(() => IEncSceneObj_RemoveById(layer, id, sceneId), "RemoveById") > 0;

    /// <summary>
    /// 장면에 등록된 목록 중 요청된 위치 전에 표출될 장면을 추가한다.
    /// </summary>
    public static bool Insert(LayerHandle layer, uint id, short position, nint scene)
        => PInvokeHelper.ExecuteSafe(() => IEncSceneObj_Insert(layer, id, position, scene), "Insert") > 0;

    /// <summary>
    /// 장면 항목을 생성한다.
    /// </summary>
    public static nint MakeScene(LayerHandle layer, uint id = 0, int duetime = 10, bool show = true)
        => PInvokeHelper.ExecuteSafe(() => IEncSceneObj_MakeScene(layer, id, duetime, (short)(show ? 1 : 0)), "MakeScene");

    #endregion
}
