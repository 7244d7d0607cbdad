using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Galsavo.Preview.Imaging
{
    /// <summary>
    /// 独自にピクセルを供給する破棄可能な BitmapSource の基底クラス
    /// </summary>
    /// <remarks>
    /// WPF draws a BitmapSource subclass that has no decoder of its own by asking it for pixels
    /// through CopyPixels; every overload ends in CopyPixelsCore, which the subclass implements
    /// together with Format, PixelWidth, PixelHeight, DpiX and DpiY.
    /// </remarks>
    public abstract class DisposableBitmap : BitmapSource, IDisposable
    {
        /// <summary>
        /// 指定した矩形のピクセルをバッファにコピーする
        /// </summary>
        protected abstract void CopyPixelsCore(Int32Rect sourceRect, int stride, int bufferSize, IntPtr buffer);

        public override void CopyPixels(Int32Rect sourceRect, IntPtr buffer, int bufferSize, int stride)
        {
            ReadPreamble();
            CopyPixelsCore(sourceRect, stride, bufferSize, buffer);
        }

        public override void CopyPixels(Int32Rect sourceRect, Array pixels, int stride, int offset)
        {
            ReadPreamble();
            int elementSize = Marshal.SizeOf(pixels.GetType().GetElementType());
            int bufferSize = (pixels.Length - offset) * elementSize;
            GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            try
            {
                IntPtr buffer = new IntPtr(handle.AddrOfPinnedObject().ToInt64() + (long)offset * elementSize);
                CopyPixelsCore(sourceRect, stride, bufferSize, buffer);
            }
            finally
            {
                handle.Free();
            }
        }

        public override void CopyPixels(Array pixels, int stride, int offset)
        {
            CopyPixels(Int32Rect.Empty, pixels, stride, offset);
        }

        /// <summary>
        /// Bgr24 and Bgr32 have no palette.
        /// </summary>
        public override BitmapPalette Palette
        {
            get { return null; }
        }

        /// <summary>
        /// The pixels are always at hand, so nothing is ever downloading.
        /// </summary>
        public override bool IsDownloading
        {
            get { return false; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DisposableBitmap()
        {
            Dispose(false);
        }

        /// <summary>
        /// 派生クラスが保持するリソースを解放する
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
