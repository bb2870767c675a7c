/*
 * Wraps one native chart layer behind a LayerHandle and forwards object, selection, label,
 * topology, colour, blink and scene calls to the NativeEncLayer, NativeEncLayerObj and
 * NativeEncSceneObj wrappers. A layer is built with an ID and a starting visibility and holds no
 * native resource until Initialize or Init creates the handle. Init also registers the layer with
 * the context's layer manager, and Release unregisters it and marks the handle as released. Nearly
 * every member checks the handle, and most also check the disposed flag, before any native call.
 * When a check fails they return a neutral value such as false, 0, an empty array, null,
 * uint.MaxValue or ObjectStatus.NotFound, while CreateEditor throws instead. Dispose drops the
 * handle, so every later call falls back to these values.
 */
namespace EnChart.Core.Domain.Entities.Layers
{
    using System;
    using System.Linq;
    using EnChart.Core.Domain.Interfaces;
    using EnChart.Core.Domain.Interfaces.Internals;
    using EnChart.Core.Domain.ValueObjects;
    using EnChart.Core.Domain.ValueObjects.Data;
    using EnChart.Core.Infrastructure.Native.Handle.Layer;
    using EnChart.Core.Infrastructure.Native.Model;
    using EnChart.Core.Infrastructure.Native.Wrapper.Layer;
    using EnChart.Core.Shared.Constants;

    /// <summary>
    /// 图层基础类
    /// </summary>
    internal class EncLayer: IChartLayer, IDisposable, IChartLayer_Internal
    {
        /// <summary>
        /// Null until OnInitialize creates it and null again after Dispose(true). It is protected
        /// so an overriding OnInitialize can assign its own handle. Every guard treats null and
        /// IsInvalid the same way, as "no native layer".
        /// </summary>
        protected LayerHandle? _handle;
        /// <summary>
        /// Set only by Dispose(bool) and never cleared. Init and Release refuse to run once it is
        /// set, but Release does not set it itself.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// 图层ID(唯一标识)
        /// </summary>
        private readonly uint _id;

        /// <summary>
        /// 图层是否显示
        /// </summary>
        private bool _isShow;
        

        #region 公共属性
        /// <summary>
        /// 获取图层ID
        /// </summary>
        public uint ID => _id;

        /// <summary>
        /// 获取图层类型
        /// </summary>
        public LayerType Type
        {
            get
            {
                // With no live handle the type is reported as LayerType.None, and native code is
                // not called.
                if (_handle == null || _handle.IsInvalid)
                    return LayerType.None;
                // The native numeric code is cast straight to LayerType. A code with no named
                // member gives an unnamed enum value, not an exception.
                return (LayerType)NativeEncLayer.GetLayerType(_handle);
            }
        }


        /// <summary>
        /// 获取或设置图层是否显示
        /// </summary>
        public bool IsShow
        {
            // Returns the cached field, not native state, so reading it works before
            // initialisation and after disposal.
            get => _isShow;
            set
            {
                // The value is cached first so that a setting made before the handle exists is
                // still used. OnInitialize passes _isShow to LayerHandle.Create. Example: new
                // EncLayer(5, true), then IsShow = false, then Initialize() creates layer 5
                // already hidden.
                _isShow = value;
                // The value reaches native code only when a live handle exists. Otherwise only the
                // cache changes.
                if (_handle != null && !_handle.IsInvalid)
                {
                    NativeEncLayer.SetShow(_handle, value);
                }
            }
        }

        /// <summary>
        /// 获取或设置整个图层的亮度 (0-255)，影响该图层下所有对象的显示亮度
        /// </summary>
        public float Brightness
        {
            get
            {
                // Brightness is not cached. Without a handle it reads 0, which cannot be told
                // apart from a real brightness of zero.
                if (_handle == null || _handle.IsInvalid) return 0;
                return NativeEncLayer.GetBrightness(_handle);
            }
            set
            {
                // A value set before Initialize or Init is silently dropped, because nothing
                // stores it for later. It must be set again once the handle exists.
                if (_handle != null && !_handle.IsInvalid)
                {
                    NativeEncLayer.SetBrightness(_handle, value);
                }
            }
        }
        /// <summary>
        /// 获取或设置整个图层标签的亮度 (0-255)，影响该图层下所有标签的显示
        /// </summary>
        public float LabelBrightness
        {
            // Like Brightness, this reads 0 whenever the handle is missing or invalid.
            get
            {
                if (_handle == null || _handle.IsInvalid) return 0;
                return NativeEncLayer.GetLabelBrightness(_handle);
            }
            // Label brightness is not cached either, so a value set before the handle exists is
            // lost.
            set
            {
                if (_handle != null && !_handle.IsInvalid)
                {
                    NativeEncLayer.SetLabelBrightness(_handle, value);
                }
            }
        }
        #endregion


        /// <summary>
        /// 初始化图层
        /// </summary>
        public EncLayer(uint id, bool isShow)
        {
            // The constructor creates no native resources. The handle stays null until Initialize
            // or Init runs, so every method before that returns its fallback value.
            _id = id;
            _isShow = isShow;
        }

        #region 基础方法

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // Calling this again is harmless: a live handle returns true at once, and no second
            // native layer is created.
            if (_handle != null && !_handle.IsInvalid)
                return true;

            // Defers to the virtual hook so a subclass can decide how its native layer is made.
            // The base version creates a User layer.
            return OnInitialize();
        }

        /// <summary>
        /// GetHandle and GetNativeHandle both return the same field. It may be null before
        /// initialisation or after disposal, so callers must check it.
        /// </summary>
        internal LayerHandle? GetHandle() => _handle;

        /// <summary>
        /// 初始化图层（子类重写）
        /// </summary>
        /// <returns>初始化是否成功</returns>
        protected virtual bool OnInitialize()
        {
            // The check is repeated here because Init calls OnInitialize directly and skips the
            // check in Initialize.
            if (_handle != null && !_handle.IsInvalid)
                return true;
            // The handle is created from the layer ID and the cached visibility, which may have
            // been changed since construction.
            _handle = LayerHandle.Create(LayerType.User, _id, _isShow);

            // Success means a usable handle. If creation yields an invalid handle it is kept, and
            // the next call tries creation again, because the check above only returns early on a
            // valid handle.
            return _handle != null && !_handle.IsInvalid;
        }

        /// <summary>
        /// 释放图层（子类重写）
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnRelease()
        {
            // The base layer has nothing extra to free. An override that returns false stops
            // Release before the layer is unregistered.
            return true;
        }


        /// <summary>
        /// 初始化图层实现 IChartLayer
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public bool Init(IChartContext context)
        {
            // 检查是否已初始化
            if (context == null || _disposed)
                return false;
            // The ID is looked up in the context, so any registered layer with the same ID makes
            // Init fail, including this very instance. Unlike Initialize, calling Init twice
            // therefore returns false the second time.
            if(context.FindLayer(ID) != null)
            {
                return false;// 图层ID已存在
            }

            // The handle is checked again after the hook, because an override could return true
            // without leaving a valid handle.
            if (!OnInitialize() || _handle == null || _handle.IsInvalid)
                return false;
            // The layer is registered only after the native layer exists, so this path never adds
            // a layer without a handle to the manager.
            context.LayerMgr.AddLayer(this);

            return true;

        }

        /// <summary>
        /// 释放图层实现 IChartLayer
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public bool Release(IChartContext context)
        {
            if (context == null || _disposed)
                return false;
            // A layer whose ID is not registered in this context is rejected before the hook runs.
            if (context.FindLayer(ID) == null)
            {
                return false;// 图层ID不存在
            }
            // The hook runs before unregistering. A false result leaves the layer registered and
            // the handle untouched.
            if (!OnRelease())
                return false;
            // After removal the handle is only marked as released. It is neither disposed nor set
            // to null, and _disposed stays false, so the object still needs Dispose.
            context.LayerMgr.RemoveLayer(this);

            // 标记句柄已释放
            _handle?.MarkAsReleased();

            return true;
        }
        #endregion

        #region 方法-对象管理（增删查改）
        /// <summary>
        /// 添加单个对象到图层。
        /// </summary>
        /// <param name="item">要添加的对象。</param>
        /// <returns>true 表示添加成功，false 表示添加失败。</returns>
        public bool AddObject(IChartObject item)
        {
            // 检查图层是否已释放或对象为空 
            if (_disposed || _handle == null || _handle.IsInvalid
                || item == null || item.ID == uint.MaxValue)
                return false;

            // 从图层对象中构建 Native 对象指针
            IChartObject_Internal? itemInternal = item as IChartObject_Internal;
            // Only objects that also implement the internal interface can Build a native pointer
            // for this layer, so the others are rejected. After Build, the object's settings are
            // written onto the pointer before it is added. SetChildShow gets the negation of
            // IsVisibilityInherit. RotationInherit None maps to (false, false), Full to (true,
            // true) and any other mode to (true, false). The add counts as successful unless the
            // native index is uint.MaxValue.
            if(itemInternal == null ||!itemInternal.Build(this, out IntPtr ptrObj))
            {
                return false;
            }
            
            // 设置可见范围
            NativeEncLayerObj.SetViewScale(ptrObj, item.MinViewScale, item.MaxViewScale);
            // 设置显示组
            NativeEncLayerObj.SetDisplayGroup(ptrObj, item.DisplayGroup);

            // 设置显示继承
            NativeEncLayerObj.SetChildShow(ptrObj, !item.IsVisibilityInherit);
            // 设置旋转继承
            NativeEncLayerObj.SetChildRotate(ptrObj, item.RotationInherit != RotationInheritMode.None, item.RotationInherit == RotationInheritMode.Full);
            
            // 返回是否添加成功（Native 返回索引，失败返回 uint.MaxValue）
            return NativeEncLayer.AddObject(_handle, ptrObj) != uint.MaxValue;

        }

        /// <summary>
        /// 批量添加对象到图层。
        /// </summary>
        /// <param name="items">要添加的对象集合。</param>
        /// <returns>true 表示全部添加成功，false 表示部分或全部添加失败。</returns>
        public bool AddObjects(params IChartObject[] items)
        {
            // 检查图层是否已释放或对象集合为空
            if (_disposed || _handle == null || _handle.IsInvalid ||
                items == null)
                return false;

            // 遍历所有对象，逐一添加
            bool resule = true;
            // Every item is tried even after a failure, so the items that were added stay in the
            // layer. A null element simply fails, and an empty array returns true.
            foreach (var item in items)
            {
                // One failure is enough to make the overall result false. The loop does not stop
                // early.
                if (!AddObject(item))
                    resule = false;
            }
            // The result does not say which items failed. Callers needing that must call AddObject
            // for each item.
            return resule;
        }

        /// <summary>
        /// 从图层中移除对象（按对象引用）。
        /// </summary>
        /// <param name="item">要移除的对象引用。</param>
        /// <returns>true 表示移除成功，false 表示失败。</returns>
        /// 
        public bool RemoveObject(IChartObject item)
        {
            // 检查状态和参数
            if (_disposed || _handle == null || _handle.IsInvalid ||
                item == null)
                return false;
            // Removal by reference goes to the (ID, Order) overload, so it targets the entry with
            // that object's draw order. This is a different native call from the ID-only overload.
            return RemoveObject(item.ID, item.Order);
        }

        /// <summary>
        /// 从图层中移除对象（按对象ID）。
        /// </summary>
        /// <param name="id">要移除的对象ID。</param>
        /// <returns>true 表示移除成功，false 表示失败。</returns>
        /// 
        public bool RemoveObject(uint id)
        {
            // 检查状态和参数
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;
            // Only the ID is passed here, with no draw order.
            return NativeEncLayer.RemoveObject(_handle, id);
        }

        /// <summary>
        /// 从图层中移除对象（按对象ID和顺序）。
        /// </summary>
        /// <param name="id">要移除的对象ID。</param>
        /// <param name="order">绘制顺序。</param>
        /// <returns>true 表示移除成功，false 表示失败。</returns>
        /// 
        public bool RemoveObject(uint id, int order)
        {
            // 检查状态和参数
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;
            // The order is passed unchanged, so any value the caller supplies reaches native code.
            return NativeEncLayer.RemoveObject(_handle, id, order);
        }

        /// <summary>
        /// 移除图层中的所有对象（不删除图层本身）。
        /// </summary>
        /// <returns>true 表示移除成功，false 表示失败。</returns>
        /// 
        public bool RemoveAllObject()
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // Clears the objects only. The handle and the layer's registration with the context
            // are kept.
            return NativeEncLayer.RemoveAllObjects(_handle);

        }

        #endregion

        #region 方法-对象管理
        /// <summary>
        /// 设置对象的透明度（0.0完全透明~1.0完全不透明）
        /// </summary>
        public bool SetAlphaObject(uint id, float alpha)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // This method and SetObjectAlpha end in the same native call. This one takes the float
            // directly, with no conversion.
            return NativeEncLayer.SetAlphaObject(_handle, id, alpha);
        }
        /// <summary>
        /// 调整对象的亮度
        /// </summary>
        public bool SetBrightObject(uint id, float bright)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // Shares its native call with SetObjectBrightness, which first narrows a double to
            // float.
            return NativeEncLayer.SetBrightObject(_handle, id, bright);
        }

        /// <summary>
        /// 获取图层中对象的数量。
        /// </summary>
        /// <param name="objectType">对象类型筛选（默认为0表示全部）。</param>
        /// <returns>对象总数。</returns>
        public uint GetObjectCount(short objectType = 0)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return 0;
            
            // An unusable layer reports 0, which looks the same as an empty layer.
            return NativeEncLayer.GetObjectCount(_handle, objectType);
        }

        /// <summary>
        /// 获取图层中所有对象的ID列表。
        /// </summary>
        /// <param name="objectType">对象类型筛选（默认为0表示全部）。</param>
        /// <returns>包含所有对象ID的数组。</returns>
        public uint[] GetObjectIds(short objectType = 0)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return [];

            // Returns an empty collection expression rather than null when the layer is unusable,
            // so callers can enumerate the result without a null check.
            return NativeEncLayer.GetObjectIds(_handle, objectType);
        }
        /// <summary>
        /// 查找对象(轨迹查询)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="type">1S-57对象类型ENC_INT_OBJ_TYPE</param>
        /// <returns></returns>
        public uint TrackingObject(int x, int y, Int16 type = 0)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return uint.MaxValue;

            // uint.MaxValue is the failure value on an unusable layer, the same value used by
            // FindObjectByPoint and SelectObjectByPoint.
            return NativeEncLayer.TrackingObject(_handle, x, y, type);
        }

       

        #endregion

        #region 方法-对象查找(查询/遍历)

        /// <summary>
        /// 判断指定ID的图层对象是否存在
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <returns>true=存在，false=不存在</returns>
        
        public bool FindObjectById(uint id)
        {
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // Only reports whether the object exists. It does not return the object or its
            // position.
            return NativeEncLayer.FindObject(_handle, id);
        }


        /// <summary>
        /// 查找图层中的对象(点)
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="objectFilter">筛选id的对象类型</param>
        /// <returns>返找到的目标id，索引异常返回uint.MaxValue</returns>
        
        public uint FindObjectByPoint(int x, int y, ObjType objectFilter = ObjType.None)
        {
            if (_disposed || _handle == null || _handle.IsInvalid)
                return uint.MaxValue;

            // The ObjType filter is narrowed to short for the native call. The default
            // ObjType.None is passed as its numeric value.
            return NativeEncLayer.FindObjectByPosition(_handle, x, y, (short)objectFilter);
        }

        /// <summary>
        /// 查找图层中的对象IDs(矩形区域)
        /// </summary>
        /// <param name="left">left</param>
        /// <param name="top">top</param>
        /// <param name="right">right</param>
        /// <param name="bottom">bottom</param>
        /// <param name="objectFilter">筛选id的对象类型</param>
        /// <param name="outIDs">找到的目标ids  </param>
        /// <returns>找到的目标ids个数0===None，index=== uint.MinVal 下标异常</returns>
        
        public uint FindObjectsByRect(int left, int top, int right, int bottom, ObjType objectFilter, out uint[] outIDs)
        {
            if (_disposed || _handle == null || _handle.IsInvalid)
            {
                outIDs = [];
                return 0;
            }

            // The native result is handed back to GetFindObjectIds to fetch the IDs. The method
            // then reports the length of that array, not the native value.
            var index = NativeEncLayer.FindObjectByRect(_handle, left, top, right, bottom, (short)objectFilter);
            // A result of zero takes the else branch, like an unusable layer, so outIDs is always
            // assigned and never null.
            if (index > 0)
            {
                // 获取找到的对象ID列表
                outIDs = NativeEncLayer.GetFindObjectIds(_handle, index);
                // The count returned is taken from the fetched array.
                return (uint)outIDs.Length;
            }
            else
            {
                outIDs = [];
                return 0;
            }
                
        }
        #endregion

        #region 方法-对象选中
        /// <summary>
        /// 选中图层中的对象(根据id)
        /// </summary>
        /// <param name="id">对象id</param>
        /// <param name="useMultiSelect">使用多选（否则报错）</param>
        /// <returns>true 选中成功 false 失败</returns>
        
        public bool SelectObjectById(uint id, bool useMultiSelect = false)
        {
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // useMultiSelect is passed through unchanged, and native code decides what happens to
            // any earlier selection.
            return NativeEncLayer.SelectObject(_handle, id, useMultiSelect);
        }

        /// <summary>
        /// 选中图层中的对象(根据点)
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="objectFilter">筛选id的对象类型</param>
        /// <param name="useMultiSelect">使用多选</param>
        /// <returns>找到的目标id，索引异常返回uint.MaxValue</returns>
        
        public uint SelectObjectByPoint(int x, int y, ObjType objectFilter = ObjType.None, bool useMultiSelect = false)
        {
            if (_disposed || _handle == null || _handle.IsInvalid)
                return uint.MaxValue;

            // Returns the native result unchanged, with uint.MaxValue only for an unusable layer
            // here.
            return NativeEncLayer.SelectObjectByPosition(_handle, x, y, (short)objectFilter, useMultiSelect);
        }

        /// <summary>
        /// 选中图层中的对象(根据矩形区域)
        /// </summary>
        /// <param name="left">left</param>
        /// <param name="top">top</param>
        /// <param name="right">right</param>
        /// <param name="bottom">bottom</param>
        /// <param name="objectFilter">筛选id的对象类型</param>
        /// <param name="useMultiSelect">使用多选</param>
        /// <param name="outIDs">选中的目标ids</param>
        /// <returns>找到的目标ids个数0===None，index=== uint.MinVal 下标异常</returns>
        
        public uint SelectObjectsByRect(int left, int top, int right, int bottom, ObjType objectFilter, bool useMultiSelect, out uint[] outIDs)
        {
            if (_disposed || _handle == null || _handle.IsInvalid)
            {
                outIDs = [];
                return 0;
            }
            // The native result only decides whether to read the IDs. They come from the layer's
            // selection list through GetSelectObjectIds, the same list that the public
            // GetSelectObjectIds returns.
            if (NativeEncLayer.SelectObjectByRect(_handle, left, top, right, bottom, (short)objectFilter, useMultiSelect) > 0)
            {
                // 获取选中的返回对象ID列表
                outIDs = NativeEncLayer.GetSelectObjectIds(_handle);
                // The count is the length of the selection list read back, not the number the
                // native rectangle call returned.
                return (uint)outIDs.Length;
            }
            else
            {
                outIDs = [];
                return 0;
            }

        }
        
        /// <summary>
        /// 清除选择对象，并删除(可选)
        /// </summary>
        /// <param name="id">对象id。0: 默认0：删除选择对象组。否则：清除指定id的对象，并选中偏移除的所有对象。</param>
        /// <param name="deleteObject">true：删除图层中的对象，false：只清除选择对象，不删除图层中的对象</param>
        /// <returns></returns>
        
        public bool SelectClear(uint id = 0, bool deleteObject = false)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // SelectClear, UnselectObject and UnselectAll all end in this same native call. They
            // differ only in their arguments and guards.
            return NativeEncLayer.SelectClear(_handle, id, deleteObject);
        }

        /// <summary>
        /// 取消指定对象的选中状态
        /// </summary>
        /// <param name="id">要取消选中的对象 ID
        /// - 0 表示清除所有当前选中的对象
        /// - 其他值表示只取消指定 ID 的对象的选中状态
        /// </param>
        /// <param name="isDelete">是否同时删除被取消选中的对象
        /// - true：取消选中后，直接从图层中删除该对象
        /// - false：仅取消选中状态，对象仍保留在图层中
        /// </param>
        /// <returns></returns>
        
        public bool UnselectObject(uint id, bool isDelete = false)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;
            // uint.MaxValue is rejected before any native call. SelectClear has no such check.
            if (id == uint.MaxValue)
                return false;

            // An id of 0 is passed through, so UnselectObject(0, x) behaves exactly like
            // SelectClear(0, x).
            return NativeEncLayer.SelectClear(_handle, id, isDelete);
        }

        /// <summary>
        /// 取消所有对象的选中状态
        /// </summary>
        /// <returns>true 成功 false 失败</returns>
        
        public bool UnselectAll()
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // Fixed arguments 0 and false clear the whole selection without deleting any objects.
            return NativeEncLayer.SelectClear(_handle, 0, false);
        }

        /// <summary>
        /// 获取选中对象的数量
        /// </summary>
        /// <returns></returns>
        
        public uint GetSelectObjectCount()
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return 0;

            // Returns 0 for an unusable layer, which looks the same as having nothing selected.
            return NativeEncLayer.GetSelectObjectCount(_handle);
        }


        /// <summary>
        /// 获取所有选中的对象ID列表
        /// </summary>
        /// <returns></returns>
        
        public uint[] GetSelectObjectIds()
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return [];

            // Like GetObjectIds, this never returns null from the guard path.
            return NativeEncLayer.GetSelectObjectIds(_handle);
        }

        #endregion

        #region 方法-对象标签

        /// <summary>
        /// 设置指定bi和order的标签显示与隐藏
        /// </summary>
        /// <param name="ownerId">对象ID</param>
        /// <param name="order">对象的顺序</param>
        /// <param name="index">对象的标签位置</param>
        /// <param name="show">显示与隐藏</param>
        /// <returns></returns>
        public bool SetShowLabel(uint ownerId,int order = -1, int index = -1, bool show =true)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // The default -1 values for order and index are passed to native code unchanged. This
            // class does not interpret them.
            return NativeEncLayer.SetShowLabel(_handle, ownerId,order,index, show);
        }

        /// <summary>
        /// 添加标签到图层中的对象
        /// </summary>
        /// <param name="ownerId">目标id</param>
        /// <param name="label">标签值</param>
        /// <param name="index">
        /// <para>标签预制对象:标签所在索引位置{0|1|2}默认居中|左下|右上|</para>
        /// <para>标签文本编辑器:不关注次参数</para>
        /// </param>
        /// <param name="order">图元偏移id标签显示内容:0=general可见图元，否则为细分图元.</param>
        /// <param name="textType">内部自定义文本类型,当前0=普通,1=范围文本，细分的导航物标,得到物标类型编码参照1S-57对象类型表.</param>
        /// <param name="position">当前标签位置 0，偏移x物理像素，1，偏移y物理像素，2偏移x毫米为单位.</param>
        /// <param name="textSize">字体大小.</param>
        /// <param name="textColor">字体颜色.</param>
        /// <param name="backgroundColor">背景颜色.</param>
        /// <param name="show">显示与隐藏</param>
        /// <returns></returns>
        public uint AddLabel(uint ownerId, string label, int index = 0, int order = -1, Int16 textType = 0,
                Int16 position = 0, Int16 textSize = 0, uint textColor = ColorConstants.DEFAULT_TEXT_COLOR,
                EncPaint? backgroundColor = null, bool show =true)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return uint.MaxValue;

            // The background EncPaint becomes a temporary native handle. The using declaration
            // disposes it when the method returns, after the native call. A null background gives
            // a null handle.
            using var bcHandle = backgroundColor?.CreateHandle();
            // Returns the native result. The uint.MaxValue on the guard path is this method's
            // failure value.
            return NativeEncLayer.AddLabel(_handle, ownerId, label, index, order, textType, position,
                textSize, textColor, bcHandle, show);
        }

        /// <summary>
        /// 从图层中移除标签
        /// </summary>
        /// <param name="ownerId">对象ID</param>
        /// <param name="order">对象的顺序显示与否</param>
        /// <param name="index">要删除的剖面中每个图元的标签的索引</param>
        /// <returns></returns>
        public bool RemoveLabel(uint ownerId, int order = -1, int index = -1)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // The default -1 order and index reach native code unchanged, as in SetShowLabel.
            return NativeEncLayer.RemoveLabel(_handle, ownerId, order,index);
        }

        #endregion

        #region 方法-对象拓扑
        /// <summary>
        /// 获取拓扑长度
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <returns></returns>
        public uint GetTopoSize(uint id)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return 0;

            // Topology calls go through NativeEncLayerObj, keyed by this layer's handle plus the
            // object ID.
            return NativeEncLayerObj.GetTopoSize(_handle,id);
        }
        /// <summary>
        /// 设置拓朴
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="points">拓扑点</param>
        /// <returns></returns>
        public bool SetTopo(uint id, PointD[] points)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // Points are passed as given. SetTopoData reaches the same call after converting
            // integer points.
            return NativeEncLayerObj.SetTopo(_handle, id, points);
        }

        /// <summary>
        /// 获取拓扑坐标
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <returns></returns>
        public PointD[]? GetTopo(uint id)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return null;

            // Null is returned for an unusable layer, and the native wrapper may also return null.
            return NativeEncLayerObj.GetTopo(_handle,id);
        }
        /// <summary>
        /// 获取椭圆坐标值
        /// </summary>     
        /// <param name="id">对象ID</param>
        /// <returns></returns>
        public bool GetValueEllipse(uint id,out double lon, out double lat, out float radW, out float radH, out float rotation)
        {
            // The outputs are zeroed before the guard so that every early return leaves defined
            // zeros.
            lon = 0;
            lat = 0;
            radW = 0;
            radH = 0;
            rotation = 0;

            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // From here the outputs hold whatever the native wrapper wrote, whether or not it
            // reports success.
            return NativeEncLayerObj.GetValueEllipse(_handle,id, out lon, out lat, out radW, out radH, out rotation);
        }
        /// <summary>
        /// 获取扇形坐标值
        /// </summary>     
        /// <param name="id">对象ID</param>
        /// <returns></returns>
        public bool GetValueArc(uint id, out double lon, out double lat, out float radW, out float radH, out float start, out float sweep, out float rotation)
        {
            // The outputs are zeroed first for the same reason as in GetValueEllipse.
            lon = 0;
            lat = 0;
            radW = 0;
            radH = 0;
            start = 0;
            sweep = 0;
            rotation = 0;
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;
            // This is the same native call that GetSectorData wraps into a SectorData.
            return NativeEncLayerObj.GetValueArc(_handle,id, out lon, out lat, out radW, out radH, out start, out sweep, out rotation);
        }
        /// <summary>
        /// 获取圆环坐标值
        /// </summary>     
        /// <param name="id">对象ID</param>
        /// <returns></returns>
        public bool GetValueDonut(uint id, out double lon, out double lat, out float radInner, out float radOuter, out float start, out float sweep)
        {
            // The outputs are zeroed first so a failed guard still leaves defined values.
            lon = 0;
            lat = 0;
            radInner = 0;
            radOuter = 0;
            start = 0;
            sweep = 0;
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // This is the same native call that GetSectorDonutData wraps into a DonutData.
            return NativeEncLayerObj.GetValueDonut(_handle, id, out lon, out lat, out radInner, out radOuter, out start, out sweep);
        }

        #endregion

        #region 方法-对象属性
        /// <summary>
        /// 设置指定对象的隐藏与显示
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="isVisible">隐藏与显示</param>
        /// <returns></returns>
        public ObjectStatus SetShowObject(uint id, bool isVisible)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return ObjectStatus.NotFound; // NotFound

            // An unusable layer reports ObjectStatus.NotFound, so callers cannot tell it apart
            // from a missing object.
            return NativeEncLayer.SetShowObject(_handle, id, isVisible);
        }

        /// <summary>
        /// 设置指定对象的隐藏与显示
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="order">绘制顺序</param>
        /// <param name="isVisible">隐藏与显示</param>
        /// <returns></returns>
        public ObjectStatus SetShowObject(uint id, int order, bool isVisible)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return ObjectStatus.NotFound; // NotFound

            // The order overload targets one draw-order entry of the object, as RemoveObject(id,
            // order) does.
            return NativeEncLayer.SetShowObject(_handle, id, order, isVisible);
        }

        /// <summary>
        /// 获取指定对象的隐藏与显示状态
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <returns></returns>
        public ObjectStatus GetShowObject(uint id)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return ObjectStatus.NotFound; //  NotFound

            // Returns the native status unchanged. The fallback is again NotFound.
            return NativeEncLayer.GetShowObject(_handle, id);
        }

        /// <summary>
        /// 获取指定对象的隐藏与显示状态
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="order">绘制顺序</param>
        /// <returns></returns>
        public ObjectStatus GetShowObject(uint id, int order)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return ObjectStatus.NotFound; //  NotFound

            // Returns the native status unchanged for the given draw order.
            return NativeEncLayer.GetShowObject(_handle, id, order);
        }


        /// <summary>
        /// 设置对象的透明度（0.0完全透明~1.0不透明）
        /// </summary>
        /// <param name="id">目标id</param>
        /// <param name="alpha">透明度(0.0完全透明~1.0不透明)</param>
        /// <returns></returns>
        public bool SetObjectAlpha(uint id, double alpha)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // The double is narrowed to float. Precision beyond float is lost before native code
            // sees it.
            return NativeEncLayer.SetAlphaObject(_handle, id, (float)alpha);
        }

        /// <summary>
        /// 调整对象的亮度(0-255)
        /// </summary>
        /// <param name="id">目标id</param>
        /// <param name="brightness">亮度值</param>
        /// <returns></returns>
        
        public bool SetObjectBrightness(uint id, double brightness)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // The double is narrowed to float as in SetObjectAlpha, and no range is enforced here.
            return NativeEncLayer.SetBrightObject(_handle, id, (float)brightness);
        }
        /// <summary>
        /// 获取指定Id的对象类型
        /// </summary>
        /// <param name="id">目标id</param>
        /// <returns>对象的类型</returns>
        
        public ObjType GetObjectType(uint id)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return ObjType.None; 

            // The native numeric type is cast to ObjType. ObjType.None is also what an unusable
            // layer returns.
            return (ObjType)NativeEncLayerObj.GetObjectType(_handle, id);
        }

        /// <summary>
        /// 获取指定对象颜色设置
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="paint">输出参数：填充EncPaint对象，失败时为null</param>
        /// <returns></returns>
        
        public bool GetObjectPaint(uint id, out EncPaint? paint)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
            {
                paint = null;
                return false;
            }
            // Native code fills a ColorInfo struct. It is turned into an EncPaint only when the
            // call reports success.
            if (NativeEncLayerObj.GetColor(_handle, id, out ColorInfo info))
            {
                // The new EncPaint is built from the filled ColorInfo.
                paint = new EncPaint(info);
                return true;
            }
            // A failed native read leaves paint null, the same as the guard path.
            paint = null;
            return false;
        }
        /// <summary>
        /// 设置指定对象颜色
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="paint">EncPaint对象</param>
        /// <returns></returns>
        
        public bool SetObjectPaint(uint id, EncPaint paint)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;
            // The paint becomes a temporary native colour handle that is disposed when the method
            // returns, after SetColor has run.
            using var colorHandle = paint.CreateHandle();
            return NativeEncLayerObj.SetColor(_handle, id, colorHandle);
           
        }

        /// <summary>
        /// 设置指定对象的拓扑
        /// </summary>
        /// <param name="id">目标id</param>
        /// <param name="topo">拓扑数据（PointI[] 格式）</param>
        /// <returns></returns>
        
        public bool SetTopoData(uint id, PointI[] topo)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid || topo == null)
                return false;

            // Every int fits exactly in a double, so the conversion loses nothing. For example,
            // (3, -7) becomes (3.0, -7.0). A null topo is rejected by the guard, and an empty
            // array is passed on as an empty PointD array.
            PointD[] topoD = new PointD[topo.Length];
            for (int i = 0; i < topo.Length; i++) 
            { 
                // The X and Y components are copied one to one.
                topoD[i] = new PointD(topo[i].X,topo[i].Y);
            }
            // Shares the native setter with SetTopo.
            return NativeEncLayerObj.SetTopo(_handle, id, topoD);
        }

        /// <summary>
        /// 获取指定对象的拓扑
        /// </summary>
        /// <param name="id">目标id</param>
        /// <param name="outTopo">输出参数：拓扑数据，失败时为null</param>
        /// <returns></returns>
        
        public bool GetTopoData(uint id, out PointI[]? outTopo)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
            {
                outTopo = null;
                return false;
            }

            // 调用底层原始报文获取指定对象的拓扑
            PointD[]? topo = NativeEncLayerObj.GetTopo(_handle, id);
            // A null result and an empty result are both reported as failure with a null output.
            // Unlike GetTopo, this method never returns an empty array.
            if (topo != null && topo.Length > 0)
            {
                // 转换为 PointI[] 并返回
                outTopo = new PointI[topo.Length];
                for (int i = 0; i < topo.Length; i++)
                {
                    // The cast truncates toward zero, so (12.9, -3.7) becomes (12, -3). Any
                    // fractional part from the native coordinates is dropped.
                    outTopo[i] = new PointI((int)topo[i].X, (int)topo[i].Y);
                }
                return true;
            }
            else
            {
                // Every failure path leaves outTopo null.
                outTopo = null;
                return false;
            }

        }

        /// <summary>
        /// 获取指定对象的椭圆对象原始数据（使用值类型 EllipseData）
        /// </summary>
        /// <param name="id">目标对象ID</param>
        /// <param name="data">输出参数：填充原始值类型 EllipseData</param>
        /// <returns>true 获取成功，false 失败</returns>
        
        public bool GetEllipseData(uint id, out EllipseData data)
        {
            // 初始化输出参数（避免未赋值警告）
            data = default;
            // 检查图层状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // 调用底层原始方法
            if (NativeEncLayerObj.GetValueEllipse(_handle, id,
                out double lon, out double lat, out float radW, out float radH, out float rotation))
            {
                // 封装为原始值类型
                data.Center = new LatLng(lat, lon);
                // Center is built with latitude first, although native code returns longitude
                // first. The widths map directly, with W to HorizontalRadius and H to
                // VerticalRadius.
                data.HorizontalRadius = radW;
                data.VerticalRadius = radH;
                data.RotateAngle = rotation;
                return true;
            }

            // On a native failure, data stays default, the same as on the guard path.
            return false;
        }

        /// <summary>
        /// 获取指定对象的扇形对象原始数据
        /// </summary>
        /// <param name="id">目标对象ID</param>
        /// <param name="data">输出参数：纯原始结构体</param>
        /// <returns>是否成功</returns>
        
        public bool GetSectorData(uint id, out SectorData data)
        {
            // 初始化输出参数（避免未赋值警告）
            data = default;
            // 检查图层状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // 调用底层原始方法
            if (NativeEncLayerObj.GetValueArc(_handle, id,
                out double lon, out double lat,
                out float w, out float h,
                out float start, out float sweep,
                out float rotation))
            {
                // 封装为值类型对象
                data.Center = new LatLng(lat, lon);
                // The arc width and height become the horizontal and vertical radii. The start,
                // sweep and rotation values are copied unchanged.
                data.HorizontalRadius = w;
                data.VerticalRadius = h;
                data.StartAngle = start;
                data.SweepAngle = sweep;
                data.RotateAngle = rotation;
                return true;
            }
            // Native failure returns false with data still at its default.
            return false;
        }

        /// <summary>
        /// 获取指定对象的扇环对象原始数据
        /// </summary>
        /// <param name="id">目标对象ID</param>
        /// <param name="data">输出参数：纯原始结构体</param>
        /// <returns>是否成功</returns>
        
        public bool GetSectorDonutData(uint id, out DonutData data)
        {
            // 初始化输出参数（避免未赋值警告）
            data = default;
            // 检查图层状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // 调用底层原始方法
            if (NativeEncLayerObj.GetValueDonut(_handle, id,
                out double lon, out double lat,
                out float radInner, out float radOuter,
                out float start, out float sweep))
            {
                // 封装为值类型对象
                data.Center = new LatLng(lat, lon);
                // The inner and outer radii and the start and sweep angles are copied unchanged.
                // There is no rotation field for a donut.
                data.InnerRadius = radInner;
                data.OuterRadius = radOuter;
                data.StartAngle = start;
                data.SweepAngle = sweep;
                return true;
            }
            // Native failure returns false with data still at its default.
            return false;
        }



        #endregion

        #region 方法-对象闪烁

        /// <summary>
        /// （气泡对象闪烁）启动图层中指定对象的闪烁效果。
        /// </summary>
        /// <param name="id">要闪烁的对象ID。</param>
        /// <param name="dueTime">闪烁周期（毫秒）。</param>
        /// <param name="alpha">透明度（0-1）。</param>
        /// <returns></returns>
        public bool SetObjectBlink(uint id, uint dueTime = 10, double alpha = 0)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;
            // uint.MaxValue is rejected before any native call.
            if (id == uint.MaxValue)
                return false;

            // dueTime is the period in milliseconds, and alpha is narrowed from double to float.
            return NativeEncLayer.AddPeriodObject(_handle, id, dueTime, (float)alpha);
        }

        /// <summary>
        /// （气泡对象闪烁）启动图层中所有对象的闪烁效果。
        /// </summary>
        /// <param name="dueTime">闪烁周期（毫秒）。</param>
        /// <param name="alpha">透明度（0-1）。</param>
        /// <param name="objs">要闪烁的对象数组</param>
        /// <returns></returns>
        public bool SetObjectsBlink(uint dueTime = 10, double alpha = 0, params IChartObject[] objs)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid || objs == null)
                return false;

            //过滤掉无效ID（避免传入uint.MaxValue导致不必要的Native调用）
            uint[] ids = objs.Where(o => o.ID != uint.MaxValue).Select(o => o.ID).ToArray();
            // Invalid IDs are dropped first. With three objects, one of them holding
            // uint.MaxValue, two IDs are sent. If every ID is invalid the method returns false
            // without calling native code. Because objs follows optional parameters, callers must
            // supply dueTime and alpha, or name objs, to pass objects.
            if (ids.Length == 0) 
                return false;

            // All remaining IDs are sent in a single native call that shares one period and one
            // alpha.
            return NativeEncLayer.AddPeriodObjects(_handle, ids, dueTime, (float)alpha);
        }

        /// <summary>
        /// 停止图层中指定对象的闪烁效果。
        /// </summary>
        /// <param name="obj">要取消闪烁的对象引用。</param>
        /// <returns></returns>
        public bool UnsetObjectBlink(IChartObject obj)
        {

            // Delegates to the ID overload, which holds all the guards, including the check for
            // uint.MaxValue.
            return UnsetObjectBlink(obj.ID);
        }

        /// <summary>
        /// 停止图层中指定对象的闪烁效果。
        /// </summary>
        /// <param name="id">要取消闪烁的对象 ID。</param>
        /// <returns></returns>
        public bool UnsetObjectBlink(uint id)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid || id == uint.MaxValue)
                return false;

            // Stops one object's blink. Blinks on other objects are left running.
            return NativeEncLayer.RemovePeriodObject(_handle, id);
        }

        /// <summary>
        /// 停止图层中所有对象的闪烁效果。
        /// </summary>
        /// <returns></returns>
        public bool RemoveAllBlinkObject()
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // Stops every blink on the layer, whichever method started them.
            return NativeEncLayer.RemoveAllPeriodObject(_handle);
        }
        #endregion

        #region 方法-图层编辑器

        /// <summary>
        /// 创建一个用于编辑图元的对象编辑器
        /// </summary>
        public IChartLayerEditor CreateEditor()
        {
            // Unlike the other members, this throws instead of returning a fallback, because no
            // editor can be built without a handle.
            if (_disposed || _handle == null || _handle.IsInvalid)
                throw new InvalidOperationException("Layer is disposed or invalid");
            // The editor is given this layer's own handle object, not a new one.
            return new EncLayerEditor(_handle);
        }

        #endregion

        #region 方法-对象属性（兼容旧接口）

        /// <summary>
        /// 获取对象颜色设置（通过 out 参数返回扁平数据）
        /// 等价于旧方法：object_get_color，获取失败时返回 false
        /// </summary>
        /// <param name="id">对象ID</param>
        /// <param name="flags">标志位</param>
        /// <param name="lineColor">线颜色（如 "#RRGGBB"）</param>
        /// <param name="lineWidth">线宽</param>
        /// <param name="fillColor">填充颜色（如 "#RRGGBB"）</param>
        /// <returns></returns>
        public bool GetObjectColor(uint id, out uint flags,
                            out string lineColor, out float lineWidth,
                            out string fillColor)
        {
            // 初始化输出参数（避免未赋值编译错误）
            flags = 0;
            // The outputs are set before the guard. This region checks only the handle, not
            // _disposed, but Dispose sets the handle to null, so a disposed layer still takes the
            // fallback path.
            lineColor = string.Empty;
            lineWidth = 0;
            fillColor = string.Empty;

            // 检查状态
            if (_handle == null || _handle.IsInvalid)
                return false;

            // 调用 Wrapper 获取结构体
            bool success = NativeEncLayerObj.GetColor(_handle, id, out ColorInfo info);
            if (success)
            {
                // flags are copied as raw bits. This class gives them no meaning.
                flags = info.flags;
                // 将整型颜色转换为十六进制字符串（如 "#FF0000"）
                lineColor = $"#{info.lcolor:X6}";
                lineWidth = info.lwidth;
                // X6 gives at least six upper-case hex digits padded with zeros, so 255 becomes
                // "#0000FF" and 0xFF0000 becomes "#FF0000". A value above 0xFFFFFF yields more
                // than six digits.
                fillColor = $"#{info.fcolor:X6}";
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取对象拓扑长度
        /// 等价于旧方法：object_get_topo_size
        /// </summary>
        /// <param name="id">嵌入式图层对象的id</param>
        /// <returns>拓扑点数，失败时返回 0</returns>
        public uint GetObjectTopoSize(uint id)
        {
            // 检查状态
            if (_handle == null || _handle.IsInvalid)
                return 0;

            // Same native call as GetTopoSize. The only difference is the shorter guard.
            return NativeEncLayerObj.GetTopoSize(_handle, id);
        }

        /// <summary>
        /// 获取对象拓扑值
        /// 等价于旧方法：object_get_topo
        /// </summary>
        /// <param name="id">嵌入式图层对象的id</param>
        /// <returns>拓扑点数组，失败时返回 null</returns>
        public PointD[]? GetObjectTopo(uint id)
        {
            // 检查状态
            if (_handle == null || _handle.IsInvalid)
                return null;

            // 直接调用 Wrapper 获取拓扑数组
            return NativeEncLayerObj.GetTopo(_handle, id);
        }

        /// <summary>
        /// 获取椭圆对象属性
        /// 等价于旧方法：object_get_value_ellipse
        /// </summary>
        /// <param name="id">嵌入式图层对象的id</param>
        /// <param name="lon">经度</param>
        /// <param name="lat">纬度</param>
        /// <param name="radW">矩形宽度1/2</param>
        /// <param name="radH">矩形高度1/2</param>
        /// <param name="rotation">旋转角度</param>
        /// <returns>是否成功</returns>
        public bool GetObjectValueEllipse(uint id,
                                    out double lon, out double lat,
                                    out float radW, out float radH,
                                    out float rotation)
        {
            // 初始化输出参数（避免未赋值编译错误）
            lon = 0;
            // The outputs are zeroed so the handle guard can return early with defined values.
            lat = 0;
            radW = 0;
            radH = 0;
            rotation = 0;

            // 检查状态
            if (_handle == null || _handle.IsInvalid)
                return false;

            // Same native call as GetValueEllipse and GetEllipseData.
            return NativeEncLayerObj.GetValueEllipse(_handle, id, out lon, out lat, out radW, out radH, out rotation);
        }

        /// <summary>
        /// 获取扇形对象属性
        /// 等价于旧方法：object_get_value_arc
        /// </summary>
        /// <param name="id">嵌入式图层对象的id</param>
        /// <param name="lon">经度</param>
        /// <param name="lat">纬度</param>
        /// <param name="radW">矩形宽度1/2</param>
        /// <param name="radH">矩形高度1/2</param>
        /// <param name="start">起始角度</param>
        /// <param name="sweep">弧角度数</param>
        /// <param name="rotation">旋转角度</param>
        /// <returns>是否成功</returns>
        public bool GetObjectValueArc(uint id,
                                out double lon, out double lat,
                                out float radW, out float radH,
                                out float start, out float sweep,
                                out float rotation)
        {
            // 初始化输出参数（避免未赋值编译错误）
            lon = 0;
            // The outputs are zeroed so that a missing handle returns false with zeros.
            lat = 0;
            radW = 0;
            radH = 0;
            start = 0;
            sweep = 0;
            rotation = 0;

            // 检查状态
            if (_handle == null || _handle.IsInvalid)
                return false;

            // Same native call as GetValueArc and GetSectorData.
            return NativeEncLayerObj.GetValueArc(_handle, id, out lon, out lat, out radW, out radH, out start, out sweep, out rotation);
        }

        /// <summary>
        /// 获取圆环对象属性
        /// 等价于旧方法：object_get_value_donut
        /// </summary>
        /// <param name="id">嵌入式图层对象的id</param>
        /// <param name="lon">中心点经度</param>
        /// <param name="lat">中心点纬度</param>
        /// <param name="radInner">内半径（单位：毫米）</param>
        /// <param name="radOuter">外半径（单位：毫米）</param>
        /// <param name="start">起始角度</param>
        /// <param name="sweep">弧角度数</param>
        /// <returns>是否成功</returns>
        public bool GetObjectValueDonut(uint id,
                                  out double lon, out double lat,
                                  out float radInner, out float radOuter,
                                  out float start, out float sweep)
        {
            // 初始化输出参数（避免未赋值编译错误）
            lon = 0;
            // The outputs are zeroed so that a missing handle returns false with zeros.
            lat = 0;
            radInner = 0;
            radOuter = 0;
            start = 0;
            sweep = 0;

            // 检查状态
            if (_handle == null || _handle.IsInvalid)
                return false;

            // Same native call as GetValueDonut and GetSectorDonutData.
            return NativeEncLayerObj.GetValueDonut(_handle, id, out lon, out lat, out radInner, out radOuter, out start, out sweep);
        }
        #endregion

        #region 方法-关联场景


        /// <summary>
        /// 制作场景对象，并返回指针，注意：用户要销毁场景对象
        /// </summary>
        /// <param name="id">操作对象的id值</param>
        /// <param name="duetime">场景的周期，0表示场景不需要动画</param>
        /// <param name="show">是否显示</param>
        /// <returns>制作完成的场景对象指针，susse != IntPtr.Zero 制作成功，= IntPtr.Zero失败</returns>
        /// 
        public nint MakeScene(uint id = 0, int duetime = 10, bool show = true)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return IntPtr.Zero;
            // nint and IntPtr are the same type, so IntPtr.Zero is the failure value. Any other
            // pointer comes straight from native code.
            return NativeEncSceneObj.MakeScene(_handle, id, duetime, show);
        }


        /// <summary>
        /// 设置场景关键帧的周期
        /// </summary>
        /// <param name="id">被操作对象的id</param>
        /// <param name="duetime">场景关键帧周期，毫秒单位， 0表示场景不需要动画，静态场景</param>
        /// <returns>true id找到，false未找到</returns>
        /// 
        public bool SetSceneDuetime(uint id, int duetime = 10)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // duetime is passed through unchanged. This class rejects no negative value.
            return NativeEncSceneObj.SetDuetime(_handle, id, duetime);
        }

        /// <summary>
        /// 获取当前场景关键帧周期
        /// </summary>
        /// <param name="id">要查找的对象id</param>
        /// <returns>场景关键帧周期</returns>
        /// 
        public int GetSceneDuetime(uint id)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return 0;

            // Returns 0 for an unusable layer, the same value the doc gives for a static scene, so
            // the two cannot be told apart here.
            return NativeEncSceneObj.GetDuetime(_handle, id);
        }

        /// <summary>
        /// 在指定的id（空表示最后添加）位置插入目标对象，仅仅在初始化，图元还没有建立和显示之前添加才有效果。
        /// </summary>
        /// <param name="id">操作对象的id值</param>
        /// <param name="scene">要添加的场景对象，由map_make_scene() 返回的指针</param>
        /// <returns>true 添加成功，false 没有找到指定的id值或添加失败 </returns>
        /// 
        public bool AddSceneObject(uint id, nint scene)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // The scene pointer is passed as given. This method neither checks it for IntPtr.Zero
            // nor takes ownership of it.
            return NativeEncSceneObj.Add(_handle, id, scene);
        }

        /// <summary>
        /// 根据位置in_position， 从场景列表中删除目标场景对象
        /// </summary>
        /// <param name="id">操作对象的id值</param>
        /// <param name="position">要删除场景对象的索引位置从0开始</param>
        /// <returns>true 删除成功，false 表示没有找到指定的id值</returns>
        /// 
        public bool RemoveSceneByPosition(uint id, Int16 position)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // position is passed through unchanged, with no bounds check here.
            return NativeEncSceneObj.RemoveByPosition(_handle, id, position);
        }

        /// <summary>
        /// 根据对象的id，从对象列表中删除目标对象
        /// </summary>
        /// <param name="id">操作对象的id值</param>
        /// <param name="sceneId">要删除对象的id</param>
        /// <returns>true 删除成功，false 没有找到指定的id值, 或者目标id没有找到</returns>
        /// 
        public bool RemoveSceneById(uint id, uint sceneId)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // sceneId is the ID of the scene entry to remove, and id is the object that owns the
            // list.
            return NativeEncSceneObj.RemoveById(_handle, id, sceneId);
        }

        /// <summary>
        /// 在指定的position位置插入目标对象，仅仅在初始化，图元还没有建立和显示之前添加才有效果。
        /// </summary>
        /// <param name="id">操作对象的id值</param>
        /// <param name="position">要插入的索引值，&lt;0，添加到开始位置，&gt;=size添加到最后</param>
        /// <param name="scene">要添加的场景对象，由map_make_scene() 返回的指针</param>
        /// <returns></returns>
        /// 
        public bool InsertSceneObject(uint id, Int16 position, nint scene)
        {
            // 检查状态
            if (_disposed || _handle == null || _handle.IsInvalid)
                return false;

            // position is passed through unchanged. The doc's rules for negative and too-large
            // values are left to native code.
            return NativeEncSceneObj.Insert(_handle, id, position, scene);
        }

        #endregion


        // 内部访问器
        internal LayerHandle? GetNativeHandle() => _handle;


        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // The finalizer is suppressed after the explicit path has already dealt with the
            // handle.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: true from Dispose(), false from the finalizer. Subclasses
        /// override it and should call the base version.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so disposing twice is harmless.
            if (_disposed) return;

            if (disposing)
            {
                // The managed handle object is touched only on the explicit path. In the finalizer
                // it may already have been finalized itself.
                _handle?.Dispose();
                // Setting the handle to null makes every guard in the class fail from now on,
                // including the handle-only ones.
                _handle = null;
            }

            // Set on both paths, so Init, Release and the other guarded members refuse to work
            // afterwards.
            _disposed = true;
        }

        /// <summary>
        /// Runs only when Dispose was never called, and takes the path that leaves the handle
        /// alone.
        /// </summary>
        ~EncLayer()
        {
            // Passes false so that only the flag is set. No managed object is touched.
            Dispose(false);
        }
    }
}
