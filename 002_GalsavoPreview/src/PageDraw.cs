using System;
using System.Linq;
using Galsavo.Preview.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Galsavo.Preview
{
   /// <summary>
    /// RP3からページ画像を取得するネイティブメソッドのラッパークラス
    /// </summary>
    public class PageDraw : IPageDrawProxy
    {
        #region method

        /// <summary>
        /// RP3から表紙画像を取得し指定したファイルに保存する。
        /// </summary>
        /// <param name="isFrontCover">true: 表表紙, false: 裏表紙</param>
        /// <param name="drawImagePath">出力先ファイルパス</param>
        /// <param name="scale">縮尺値</param>
        public UInt64 Proxy_DrawCover(Boolean isFrontCover, string drawImagePath, double scale)
        {
            // Front and back covers pass different region codes to the converter. The method
            // always returns 0, whatever the native call reports.
            RP3_GetCoverImage(isFrontCover ? 6 : 7, scale, drawImagePath);
            return 0;
        }

        /// <summary>
        /// RP3から指定したページ番号に対応する本文データを取得し指定したファイルに保存する。
        /// </summary>
        public UInt64 Proxy_DrawContents(Int32 pageNum, string drawImagePath, double scale)
        {
            // The converter writes the page image to drawImagePath. The method always returns 0,
            // whatever the native call reports.
            RP3_GetContentsImage(pageNum, scale, drawImagePath);
            return 0;
        }

        /// <summary>
        /// 出力したデータを破棄する。
        /// </summary>
        public void ReleaseViewer()
        {
            // Discards the data the converter has output.
            RP3_DeletePrintingData();
        }

        #endregion //method

        #region ネイティブメソッド

        /// <summary>
        /// RP3から表紙画像データ取得
        /// Get printing cover image from RP-Converter
        /// </summary>
        /// <param name="region">Type of side of a cover page</param>
        /// <param name="scale">zoom-rate of briefing page image data</param>
        /// <param name="imagePath">Path of output</param>
        [DllImport("ral_bbtRP3Invoker.dll", EntryPoint = "RP3_GetCoverImage", CharSet = CharSet.Unicode)]
        private static extern bool RP3_GetCoverImage(int region, double scale, string imagePath);

        /// <summary>
        /// RP3から本文画像データ取得
        /// Get printing contents image from RP-Converter
        /// </summary>
        /// <param name="scale">zoom-rate of briefing page image data</param>
        [DllImport("ral_bbtRP3Invoker.dll", EntryPoint = "RP3_GetContentsImage", CharSet = CharSet.Unicode)]
        private static extern bool RP3_GetContentsImage(int pageNumber, double scale, string imagePath);

        /// <summary>
        /// RP3から出力したデータを削除
        /// </summary>
        [DllImport("ral_bbtRP3Invoker.dll", EntryPoint = "RP3_DeletePrintingData", CharSet = CharSet.Unicode)]
        private static extern void RP3_DeletePrintingData();

        #endregion //ネイティブメソッド
    }
}
