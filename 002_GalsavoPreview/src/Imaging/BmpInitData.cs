/*
 * Holds what is needed to build a bitmap from raw data: the BMP file and info headers, an optional
 * palette, a pointer to an unmanaged pixel buffer and that buffer's row stride.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

/// 参考サイト
/// http://www.microsoft.com/ja-jp/download/details.aspx?id=20491

namespace Galsavo.Preview.Imaging
{
    public class BmpInitData
    {
        public BITMAPFILEHEADER BmpFileHeader { get; set; }
        public BITMAPINFOHEADER BmpInfoHeader { get; set; }
        public BitmapPalette Palette { get; set; }
        public IntPtr PixelBuffer { get; set; }
        public int Stride { get; set; }

        public BmpInitData()
        {
            BmpFileHeader = new BITMAPFILEHEADER();
            BmpInfoHeader = new BITMAPINFOHEADER();
            Palette = null;
            PixelBuffer = IntPtr.Zero;
            Stride = 0;
        }

        public BmpInitData(BITMAPFILEHEADER bmpFileHeader, BITMAPINFOHEADER bmpInfoHeader, BitmapPalette palette, int stride, IntPtr pixel)
        {
            BmpFileHeader = bmpFileHeader;
            BmpInfoHeader = bmpInfoHeader;
            Palette = palette;
            Stride = stride;
            PixelBuffer = pixel;
        }

        /// <summary>
        /// Frees the pixel buffer with Marshal.FreeHGlobal, so the buffer must come from
        /// AllocHGlobal. The pointer is then zeroed, so repeat calls, and calls on a default-built
        /// instance, do nothing.
        /// </summary>
        public void FreeBuffer()
        {
            if (PixelBuffer == IntPtr.Zero)
                return;

            Marshal.FreeHGlobal(PixelBuffer);
            PixelBuffer = IntPtr.Zero;
        }
    }
}
