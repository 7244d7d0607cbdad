using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;

namespace Galsavo.Preview.Imaging
{
    /// <summary>
    /// Bitmapの情報の取得とイメージ作成を行うクラス
    /// </summary>
    public class BitmapInfoHelper
    {
        /// <summary>
        /// Parse bmp file
        /// </summary>
        /// <param name="FileName">file path of bitmap</param>
        public static bool Load(string FileName, out BmpInitData bmpData)
        {
            // bmpData is assigned even when false is returned, so callers never get null from it.
            bmpData = new BmpInitData();
            byte[] buf = new byte[4];

            FileStream fs = null;
            try
            {
                // Only a failure to open the file makes Load return false.
                fs = File.Open(FileName, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                return false;
            }

            // Fields are read in on-disk order: the 14-byte file header, then the 40-byte info
            // header. The read order must match that layout.
            fs.Read(buf, 0, 2);
            bmpData.BmpFileHeader.bfType = BitConverter.ToUInt16(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpFileHeader.bfSize = BitConverter.ToUInt32(buf, 0);

            fs.Read(buf, 0, 2);
            bmpData.BmpFileHeader.bfReserved1 = BitConverter.ToUInt16(buf, 0);

            fs.Read(buf, 0, 2);
            bmpData.BmpFileHeader.bfReserved2 = BitConverter.ToUInt16(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpFileHeader.bfOffBits = BitConverter.ToUInt32(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biSize = BitConverter.ToUInt32(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biWidth = BitConverter.ToInt32(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biHeight = BitConverter.ToInt32(buf, 0);

            fs.Read(buf, 0, 2);
            bmpData.BmpInfoHeader.biPlanes = BitConverter.ToUInt16(buf, 0);

            fs.Read(buf, 0, 2);
            bmpData.BmpInfoHeader.biBitCount = BitConverter.ToUInt16(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biCompression = BitConverter.ToUInt32(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biSizeImage = BitConverter.ToUInt32(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biXPelsPerMeter = BitConverter.ToInt32(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biYPelsPerMeter = BitConverter.ToInt32(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biClrUsed = BitConverter.ToUInt32(buf, 0);

            fs.Read(buf, 0, 4);
            bmpData.BmpInfoHeader.biClrImportant = BitConverter.ToUInt32(buf, 0);

            //ピクセルデータ位置 - ファイルヘッダ - 情報ヘッダ
            //Get size of color array
            long GPixelByteSize = (bmpData.BmpInfoHeader.biBitCount > 8) ? 0 : Math.Min(
                ((long)bmpData.BmpFileHeader.bfOffBits - 14 - bmpData.BmpInfoHeader.biSize) / 4,
                1L << bmpData.BmpInfoHeader.biBitCount);
            // Only bitmaps of 8 bits or fewer per pixel have a palette, of at most 2^bits entries.
            // It lies between the info header, biSize bytes long, and the pixel data, 4 bytes an
            // entry. Example: 8 bits, biSize 40 and bfOffBits 1078 give (1078-54)/4 = 256 entries,
            // while bfOffBits 54 or less gives none and no palette.
            if (0 < GPixelByteSize)
            {
                List<Color> color = new List<Color>();
                fs.Seek(14 + bmpData.BmpInfoHeader.biSize, SeekOrigin.Begin);

                for (int i = 0; i < GPixelByteSize; i++)
                {
                    fs.Read(buf, 0, 4);
                    // Each entry is stored as blue, green, red, reserved. The reserved byte is
                    // not an alpha value, so every colour is opaque.
                    color.Add(Color.FromRgb(buf[2], buf[1], buf[0]));
                }
                bmpData.Palette = new BitmapPalette(color);
            }
            else
            {
                bmpData.Palette = null;
            }

            //Calculate the stride of a pixel line,
            //aligned to 32-bit units.
            bmpData.Stride = ((bmpData.BmpInfoHeader.biWidth * bmpData.BmpInfoHeader.biBitCount + 31) / 32) * 4;

            fs.Close();
            fs.Dispose();
            return true;
        }

        /// <summary>
        /// Create WPF BitmapImage from Bitmap.
        /// </summary>
        /// <param name="bmpPath">File path of bitmamp</param>
        /// <param name="isCacheBmp">Flag of using file cache for performance optimization</param>
        /// <returns>Image source for WPF Image</returns>
        public static ImageSource CreateImage(string bmpPath, bool isCacheBmp = false)
        {
            // Any exception while opening or decoding returns null instead of propagating.
            try
            {
                // bitmap cache
                if (isCacheBmp)
                {
                    //FileStream
                    using (FileStream fs = new FileStream(bmpPath, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        // OnLoad decodes all pixels during EndInit, so the stream can be closed
                        // when the using block ends. FileShare.None makes the open fail, and
                        // return null, while another handle has the file open.
                        BitmapImage bmp = new BitmapImage();
                        bmp.BeginInit();
                        bmp.CreateOptions = BitmapCreateOptions.None;
                        bmp.CacheOption = BitmapCacheOption.OnLoad;
                        bmp.StreamSource = fs;
                        bmp.EndInit();
                        // Freezing lets the image be used from threads other than the one that
                        // created it.
                        bmp.Freeze();

                        // CachedBitmap
                        CachedBitmap cache = new CachedBitmap(bmp, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);

                        return cache;
                    }
                }
                else
                {
                    // FileMappedImage
                    if (BookletPreviewDialog.UserFileMappedImage)
                    {
                        // The mapped image keeps the file open until it is disposed.
                        FileMappedBitmap fmp = new FileMappedBitmap(bmpPath);
                        fmp.Freeze();
                        return fmp;
                    }
                    else
                    {
                        // BitmapImage
                        BitmapImage bmp = null;

                        // OnLoad reads the whole file before the stream closes, so the returned
                        // image does not depend on the file afterwards.
                        using (FileStream fs = new FileStream(bmpPath, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            bmp = new BitmapImage();
                            bmp.BeginInit();
                            bmp.CreateOptions = BitmapCreateOptions.None;
                            bmp.CacheOption = BitmapCacheOption.OnLoad;
                            bmp.StreamSource = fs;
                            bmp.EndInit();
                            bmp.Freeze();
                        }

                        return bmp;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
