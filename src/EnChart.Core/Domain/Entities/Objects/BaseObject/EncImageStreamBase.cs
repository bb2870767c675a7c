/*
 * Keeps raw image pixels in unmanaged memory for chart objects, along with their width, height and
 * pixel type. SetImage either copies a managed byte array into a new allocation or takes over a
 * pointer it is given, and frees any earlier buffer first. The copy constructor, which record
 * with-expressions call, gives each copy its own allocation. Dispose or the finalizer frees the
 * buffer only once.
 */
using EnChart.Core.Domain.Interfaces;
using EnChart.Core.Domain.ValueObjects;
using EnChart.Core.Shared.Constants;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace EnChart.Core.Domain.Entities.Objects.BaseObject
{
    /// <summary>
    /// 图像流对象基类
    /// </summary>
    public abstract record EncImageStreamBase : EncObject, IDisposable
    {
        #region 属性

        /// <summary>
        /// Unmanaged pointer that this instance owns. It is freed with FreeHGlobal when it is
        /// replaced, disposed or finalized, and it is zero when no image is held.
        /// </summary>
        private nint _buf;
        private bool _disposed;

        [JsonIgnore]
        protected internal nint Buffer { get => _buf;private set => _buf = value; }

        /// <summary>
        /// 图像宽度
        /// </summary>
        [JsonIgnore]
        protected internal int ImageWidth { get; private set; }

        /// <summary>
        /// 图像高度
        /// </summary>
        [JsonIgnore]
        protected internal int ImageHeight { get; private set; }

        /// <summary>
        /// 图像类型
        /// </summary>
        [JsonIgnore]
        protected internal ImageType ImageType { get; private set; }
        #endregion

        #region 方法
        /// <summary>
        /// 设置图像数据
        /// </summary>
        /// <param name="bytes">图像字节数组</param>
        /// <param name="width">图像宽度</param>
        /// <param name="height">图像高度</param>
        /// <param name="type">图像类型</param>
        /// <returns></returns>
        public bool SetImage(byte[] bytes, int width, int height, ImageType type)
        {
            // Null or empty input returns false and leaves any current buffer and dimensions
            // unchanged.
            if(bytes is null || bytes.Length == 0)
                return false;
            if (_buf != nint.Zero)
            {
                // The old block is freed before the new one is assigned, so repeated SetImage
                // calls do not pile up allocations.
                Marshal.FreeHGlobal(_buf);
                _buf = nint.Zero;
            }
            // The allocation size is bytes.Length. Width and height are stored as given and are
            // not checked against that length.
            _buf = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, _buf, bytes.Length);
            ImageWidth = width;
            ImageHeight = height;
            ImageType = type;
            return true;
        }
        /// <summary>
        /// 设置图像数据
        /// </summary>
        /// <param name="bytes">图像字节数据buf</param>
        /// <param name="width">图像宽度</param>
        /// <param name="height">图像高度</param>
        /// <param name="type">图像类型</param>
        /// <returns></returns>
        public bool SetImage(nint bytes, int width, int height, ImageType type)
        {
            // A zero pointer is rejected and the existing buffer is kept.
            if(bytes == nint.Zero)
                return false;
            if (_buf != nint.Zero)
            {
                Marshal.FreeHGlobal(_buf);
                _buf = nint.Zero;
            }
            // The pointer is taken over without copying, so Dispose will later pass it to
            // FreeHGlobal. It must come from AllocHGlobal, and the caller must not free it.
            _buf = bytes;
            ImageWidth = width;
            ImageHeight = height;
            ImageType = type;
            return true;
        }
        #endregion

        #region IDisposable 实现
        /// <summary>
        /// 释放非托管资源
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose, or the finalizer after a manual Dispose, do
            // nothing.
            if (!_disposed)
            {
                if (_buf != nint.Zero)
                {
                    Marshal.FreeHGlobal(_buf);
                    _buf = nint.Zero;
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~EncImageStreamBase()
        {
            // Unmanaged memory is freed on this path as well, because the disposing flag is not
            // checked before the buffer is released.
            Dispose(false);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Once the buffer is freed, the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        #endregion
        #region 克隆
        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="original">待拷贝的对象</param>
        [SetsRequiredMembers]
        protected EncImageStreamBase(EncImageStreamBase original) : base(original)
        {
            // A disposed original has a zero buffer, so the copy gets no image.
            _disposed = original._disposed;
            ImageWidth = original.ImageWidth;
            ImageHeight = original.ImageHeight;
            ImageType = original.ImageType;
            // 拷贝持有自己的图像数据副本，各自释放
            if (original._buf != nint.Zero)
            {
                // The byte count comes from the dimensions, not from the original allocation. For
                // example, a 4 by 2 rgb image copies 8 × BYTES_PER_PIXEL_RGB bytes, and any type
                // other than bgr or rgb uses the ARGB size. The original buffer must be at least
                // this large.
                var bytes = new byte[ImageWidth * ImageHeight * (ImageType is ImageType.bgr or ImageType.rgb ? RenderingConstants.BYTES_PER_PIXEL_RGB : RenderingConstants.BYTES_PER_PIXEL_ARGB)];
                Marshal.Copy(original._buf, bytes, 0, bytes.Length);
                SetImage(bytes, ImageWidth, ImageHeight, ImageType);
            }
        }
        #endregion
        /// <summary>
        /// The default pixel type is argb, so an instance starts with no buffer.
        /// </summary>
        protected EncImageStreamBase():base()
        {
            _buf = 0;
            ImageType = ImageType.argb;
        }
    }
}
