/*
 * Exposes the deserialized contents root as an ordered list of page groups plus one dynamic form,
 * and wraps its XML elements in interface objects that edit them in place. Every member first
 * calls ValidateInstanse, so ParseXML or InitializeXmlInstanse must have run on this object before
 * any use. The wrappers returned by GetPageGroup, AddPageGroup and GetDynamicForm carry the same
 * package entry, part and root as this object, so edits through them change this root, which
 * Commit later serializes into the part.
 */
using System.IO.Packaging;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// コンテンツのインターフェースクラスです。
    /// </summary>
    internal class ImpIContents: XmlPartsInterfaceBase<XmlContents>,IContents
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="packEntry">パッケージエントリへの参照です。</param>
        /// <param name="packagePart">パーツへの参照です。</param>
        internal ImpIContents( GalsavoPackage packEntry,PackagePart packagePart):
            base(packEntry, packagePart)
        { }


        /// <summary>
        /// 動的フォームを取得します。
        /// </summary>
        /// <returns>グラフィックのインターフェースです。</returns>
        public Graphics.IGraphicsHost GetDynamicForm()
        {
            // The host wraps the root's DynamicForm element directly, so drawings added through it
            // land in this contents document rather than in a copy.
            base.ValidateInstanse();
            return new Graphics.ImpIGraphicsHost<XmlContents>(m_packEntry, m_packagePart,
                   m_xmlInstanse, m_xmlInstanse.DynamicForm);
        }

        /// <summary>
        /// ページグループを取得します。
        /// </summary>
        /// <param name="index">ページグループのインデックスです</param>
        /// <returns>ページグループのインターフェースです。</returns>
        public IPageGroup GetPageGroup(int index)
        {
            // Each call builds a new wrapper around the stored group, so two calls for the same
            // index give distinct objects over one shared element. No range check is made here;
            // the index goes straight to PageSequence.
            base.ValidateInstanse();
            //ページグループの取得
            return new ImpIPageGroup(m_packEntry, m_packagePart, m_xmlInstanse,
                   m_xmlInstanse.PageSequence[index]);
        }

        /// <summary>
        /// ページグループを追加します。
        /// </summary>
        /// <returns>ページグループのインターフェースです。</returns>
        public IPageGroup AddPageGroup()
        {
            base.ValidateInstanse();
            //ページグループの初期化
            XmlPageGroup pageGroup = new XmlPageGroup();
            // The new, empty group is appended, so its index equals the PageGroupCount from before
            // the call.
            m_xmlInstanse.PageSequence.Add(pageGroup);
            // Modified sets IsModified on the package entry, so the change is known before Commit
            // writes it.
            Modified();

            return new ImpIPageGroup(m_packEntry, m_packagePart,
                m_xmlInstanse, pageGroup);
        }

        /// <summary>
        /// ページグループを削除します。
        /// </summary>
        /// <param name="index">ページグループのインデックスです。</param>
        public void DeletePageGroup(int index)
        {
            base.ValidateInstanse();
            m_xmlInstanse.PageSequence.RemoveAt(index);
            Modified();
        }

        /// <summary>
        /// ページグループの順番を変更する
        /// </summary>
        /// <param name="fromIndex">移動したいページグループのインデックスです。</param>
        /// <param name="toIndex">移動先のインデックスです。</param>
        public void MovePageGroup(int fromIndex, int toIndex)
        {
            base.ValidateInstanse();
            //ページグループの取得｡
            XmlPageGroup pageGroup = (m_xmlInstanse.PageSequence[fromIndex]);

            //順番入れ替え
            m_xmlInstanse.PageSequence.Insert(fromIndex < toIndex ? toIndex + 1 : toIndex, pageGroup);

            // For a forward move the original is still at fromIndex. For example, with A,B,C,D and
            // 0 to 2, inserting gives A,B,C,A,D, and removing index 0 leaves B,C,A,D.
            if (fromIndex < toIndex)
            {
                // After a forward move the group ends at toIndex.
                m_xmlInstanse.PageSequence.RemoveAt(fromIndex);
            }
            else
            {
                // For a backward move the insert lands before the original and shifts it up by
                // one. For example, with A,B,C,D and 2 to 0, inserting gives C,A,B,C,D, and
                // removing index 3 leaves C,A,B,D. Equal indexes take this branch too: the copy
                // goes in at i, the original moves to i+1 and is removed.
                m_xmlInstanse.PageSequence.RemoveAt(fromIndex + 1);
            }
            Modified();
        }

        /// <summary>
        /// 出力したいページグループから、インデックスを取得します。
        /// </summary>
        /// <param name="pageGroup">検索したいページグループです。</param>
        /// <returns></returns>
        public int IndexOfPageGroup(IPageGroup pageGroup)
        {
            // The argument is cast to ImpIPageGroup to reach its raw element, so any other
            // IPageGroup implementation throws InvalidCastException. Matching is by the element
            // held, not by the wrapper.
            base.ValidateInstanse();
            //検索をしてインデックスを返す｡
            return m_xmlInstanse.PageSequence.IndexOf(((ImpIPageGroup)pageGroup).PageGroup);
        }

        /// <summary>
        /// ページグループの総数を取得します。
        /// </summary>
        public int PageGroupCount
        {
            get
            {
                base.ValidateInstanse();
                return m_xmlInstanse.PageSequence.Count;
            }
        }

        /// <summary>
        /// When isDuel is true, pages are counted in runs broken by title pages. Each XmlPage adds
        /// one; each XmlTitlePage first pads an odd run with one blank, then adds two and starts a
        /// new run; an odd run at the end is padded too. The run counter carries across group
        /// boundaries. For example, Page,Page,Page,Title,Page gives 3, plus 1 pad, plus 2 for 6,
        /// then 7, then 1 end pad for 8. Entries of any other type add nothing. When isDuel is
        /// false, every entry of every group, title pages included, counts once.
        /// </summary>
        public int GetOutputPageCount(bool isDuel)
        {
            base.ValidateInstanse();
            int page = 0;
            if (isDuel)
            {
                int pageSequence = 0;
                foreach (var pageGroup in m_xmlInstanse.PageSequence)
                {
                    foreach (var pageBase in pageGroup.Pages)
                    {
                        if(pageBase is XmlPage)
                        {
                            pageSequence++;
                            page++;
                            continue;
                        }
                        if(pageBase is XmlTitlePage)
                        {
                            if(pageSequence % 2 != 0)
                            {
                                page++;
                            }
                            page += 2;
                            pageSequence = 0;

                            continue;
                        }
                    }
                }
                if (pageSequence % 2 != 0)
                {
                    page++;
                }
            }
            else
            {
                foreach (var pageGroup in m_xmlInstanse.PageSequence)
                {
                    page += pageGroup.Pages.Count;
                }
            }
            return page;
        }
    }//クラスの終わり
}//名前空間の終わり
