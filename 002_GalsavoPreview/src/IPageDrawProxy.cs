using System;

namespace Galsavo.Preview
{
    /// <summary>
    /// ページ画像を描画してファイルに出力する描画プロキシ
    /// </summary>
    public interface IPageDrawProxy
    {
        /// <summary>表紙画像を指定したファイルに出力する(true: 表表紙, false: 裏表紙)</summary>
        UInt64 Proxy_DrawCover(Boolean isFrontCover, string drawImagePath, double scale);

        /// <summary>指定したページ番号の本文画像を指定したファイルに出力する</summary>
        UInt64 Proxy_DrawContents(Int32 pageNum, string drawImagePath, double scale);

        /// <summary>出力したデータを破棄する</summary>
        void ReleaseViewer();
    }
}
