using System.Runtime.InteropServices;
using Galsavo.Packaging.Graphics;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// ページグループ
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("E3D1364C-35FB-4CEC-BD11-EB9E8A0DC39C")]
    public interface IPageGroup
    {
        /// <summary> ページ取得 </summary>
        IPageBase GetPage(uint id);
        /// <summary> インデックスを使用してページ取得 </summary>
        IPageBase GetPageFromIndex(int index);
        /// <summary> ページ追加 </summary>
        /// <param name="type">Page種類</param>
        IPageBase AddPage(PageType type);
        /// <summary> ページ複製 </summary>
        IPageBase CopyPage(IPageBase page);
        /// <summary> ページ移動 </summary>
        void MovePage(int fromIndex, int toIndex);
        /// <summary> ページ削除 </summary>
        void DeletePage(uint id);
        /// <summary> インデックス取得 </summary>
        int IndexOfPage(uint id);
        /// <summary> ページ数取得 </summary>
        int PageCount { get; }

    }
}
