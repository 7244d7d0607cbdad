using System.Runtime.InteropServices;
using Galsavo.Packaging.Contents;
using Galsavo.Packaging.Graphics;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// 出力対象一群
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("DDB44D68-BE2F-4FF4-A13D-CAC510B4ADF0")]
    public interface IContents
    {
        /// <summary> 表紙合わせ表示するためのGraphics取得 </summary>
        IGraphicsHost GetDynamicForm();
        /// <summary> インデックスを指定してページグループ取得 </summary>
        IPageGroup GetPageGroup(int index);
        /// <summary> 新規のページグループを追加 </summary>
        IPageGroup AddPageGroup();
        /// <summary> 指定したインデックスのページグループを削除 </summary>
        void DeletePageGroup(int index);
        /// <summary> ページグループの移動 </summary>
        void MovePageGroup(int fromIndex, int toIndex);
        /// <summary> ページグループのインデックスを返す </summary>
        int IndexOfPageGroup(IPageGroup pageGroup);
        /// <summary> 
        /// 出力ページ数を取得する 
        /// ブックレットの場合は片面⇒両面 を適用できる
        /// 両面ページ数 ÷ 2 する場合は、isDuelを指定
        /// </summary>
        int GetOutputPageCount(bool isDuel);
        /// <summary> 
        /// ページグループ数 
        /// </summary>
        int PageGroupCount { get; }

    }
}
