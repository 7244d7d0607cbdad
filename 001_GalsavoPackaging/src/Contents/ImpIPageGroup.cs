/*
 * Wraps one page group of the contents document and edits its ordered Pages list in place. Pages
 * are found either by identifier through the group's uint indexer or by position through its int
 * indexer, and each hit is returned as an ImpIPage or ImpITitlePage chosen by the element's
 * concrete type. Added and copied pages go to the end of the list, and new pages take the
 * document's default contents tray when a document exists. Every member throws
 * InvalidOperationException when no element is wrapped, and lookups that find nothing throw
 * through ValidateNull.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// ページグループのインターフェスです。
    /// </summary>
    internal class ImpIPageGroup : XmlElementInterfaceBase<XmlPageGroup, XmlContents>, IPageGroup
    {
        /// <summary>
        /// コンストラクタです。   
        /// </summary>
        /// <param name="packEntry">パッケージエントリへの参照です。</param>
        /// <param name="packagePart">パーツへの参照です。</param>
        public ImpIPageGroup(GalsavoPackage packEntry, PackagePart packagePart, XmlContents contents,
                        XmlPageGroup pageGroup)
            : base(packEntry, packagePart, contents, pageGroup)
        { }

        /// <summary>
        /// ページグループの要素を取得します。
        /// </summary>
        public XmlPageGroup PageGroup
        {
            // ImpIContents.IndexOfPageGroup reads this to locate the group within the page
            // sequence.
            get
            {
                return m_element;
            }
        }

        /// <summary>
        /// 識別子からページを取得します。
        /// </summary>
        /// <param name="id">ページの識別子です。</param>
        /// <returns>返されるページのインスタンスは、<see cref="ImpIPage"/>か<see cref="ImpITitlePage"/>です。</returns>
        public IPageBase GetPage(uint id)
        {
            //ページの取得.
            IPageBase page = null;

            if (m_element != null)
            {
                // The uint indexer selects by page identifier; if it yields null, ValidateNull
                // throws RPNullObjectException.
                XmlPageBase pageBase = m_element[id];
                base.ValidateNull(pageBase, "PageBase");

                // An element of any other XmlPageBase type leaves page null, and null is returned.
                if (pageBase is XmlPage)
                    page = new ImpIPage(m_packEntry, m_packagePart, m_rootElement, 
                        (XmlPage)pageBase);

                else if (pageBase is XmlTitlePage)
                    page = new ImpITitlePage(m_packEntry, m_packagePart, m_rootElement, 
                        (XmlTitlePage)pageBase);
            }
            else throw new InvalidOperationException();

            return page;
        }

        /// <summary>
        /// インデックスからページを取得します。
        /// </summary>
        /// <param name="index">ページのインデックスです。</param>
        /// <returns>返されるページのインスタンスは、<see cref="ImpIPage"/>か<see cref="ImpITitlePage"/>です。</returns>
        public IPageBase GetPageFromIndex(int index)
        {
            //ページの取得.
            IPageBase page = null;

            if (m_element != null)
            {
                // Same dispatch as GetPage, but the int indexer selects by position.
                XmlPageBase pageBase = m_element[index];
                base.ValidateNull(pageBase, "PageBase");

                if (pageBase is XmlPage)
                    page = new ImpIPage(m_packEntry, m_packagePart, m_rootElement,
                        (XmlPage)pageBase);

                else if (pageBase is XmlTitlePage)
                    page = new ImpITitlePage(m_packEntry, m_packagePart, m_rootElement,
                        (XmlTitlePage)pageBase);
            }
            else throw new InvalidOperationException();

            return page;
        }
        

        /// <summary>
        /// ページを新規で追加します。
        ///<remarks>気をつけてください。追加されたページは、複製要素ではないため要素が新しく作成されます。<see cref="IPageGroup.CopyPage(IPageBase)"/> </remarks>
        /// </summary>
        /// <returns>追加されたページのインスタンスを返します。</returns>
        public IPageBase AddPage(PageType type)
        {
            //ページの取得.
            if (m_element != null)
            {
                // Modified is called before the type is checked, so an unsupported type still
                // flags a change even though nothing is added.
                Modified();

                //追加されたページインスタンス
                XmlPageBase xmlAddedPage = null;

                //追加されたページインターフェース
                ImpIPageBase addedPage = null;

                //給紙トレイ設定のためのドキュメントインターフェース
                Document.IDocument document = null;

                switch (type)
                {
                    case PageType.Page:
                        xmlAddedPage = new XmlPage();

                        m_element.Pages.Add(xmlAddedPage);

                        addedPage = new ImpIPage(m_packEntry, m_packagePart,
                          m_rootElement, (XmlPage)xmlAddedPage);

                        break;

                    case PageType.TitlePage:
                        xmlAddedPage = new XmlTitlePage();

                        m_element.Pages.Add(xmlAddedPage);

                        addedPage = new ImpITitlePage(m_packEntry, m_packagePart,
                          m_rootElement, (XmlTitlePage)xmlAddedPage);

                        break;

                    default:

                        // An unsupported PageType returns null and leaves the list unchanged.
                        return null;
                }
                

                //ドキュメントを取得
                document = m_packEntry.GetDocument();

                //ドキュメントから
                if (document != null)
                {
                    //デフォルトのトレイ設定
                    addedPage.InputTray = document.GetDocProperties().DefaultContentsTray;
                }

                // When the package has a document, the new page's InputTray was set through the
                // wrapper's setter from DefaultContentsTray; otherwise it keeps whatever the new
                // element holds.
                return addedPage;
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// ページの複製をしてグループへ挿入します。
        /// </summary>
        /// <param name="page">複製するページです。</param>
        /// <returns>返されるページのインスタンスは、<see cref="ImpIPage"/>か<see cref="ImpITitlePage"/>です。</returns>
        public IPageBase CopyPage(IPageBase page)
        {
            IPageBase copedPage = null;
            if (m_element != null)
            {
                //複製されたページ
                XmlPageBase copyedPage = (XmlPageBase)m_element[page.Identifier]?.Clone();

                // A page that is not in this group gives no copy, and this throws.
                base.ValidateNull(copyedPage, "PageBase");

                // The clone is appended at the end of this group, whatever the source's position.
                m_element.Pages.Add(copyedPage);

                if (copyedPage is XmlPage)
                    copedPage = new ImpIPage(m_packEntry, m_packagePart, m_rootElement,
                        (XmlPage)copyedPage);

                else if (copyedPage is XmlTitlePage)
                    copedPage = new ImpITitlePage(m_packEntry, m_packagePart, m_rootElement,
                        (XmlTitlePage)copyedPage);

                Modified();
            }
            else throw new InvalidOperationException();

            return copedPage;
        }

        /// <summary>
        /// ページの順番を入れ替えます。
        /// </summary>
        /// <param name="from">移動したいページのインデックスです。</param>
        /// <param name="to">移動先のインデックスです。</param>
        public void MovePage(int fromIndex, int toIndex)
        {
            if (m_element != null)
            {
                XmlPageBase page = m_element[fromIndex];

                base.ValidateNull(page, "PageBase");

                // The page is briefly in the list twice. A forward move inserts one further on,
                // since removing the original then shifts the page down to toIndex.
                m_element.Pages.Insert(fromIndex < toIndex ? toIndex + 1 : toIndex, page);
                // For example, with A,B,C and 0 to 2, inserting gives A,B,C,A and removing 0
                // leaves B,C,A.
                if (fromIndex < toIndex)
                {
                    m_element.Pages.RemoveAt(fromIndex);
                }
                else
                {
                    // For a backward move the original sits one past fromIndex after the insert.
                    // For example, with A,B,C and 2 to 0, inserting gives C,A,B,C, and removing
                    // index 3 leaves C,A,B.
                    m_element.Pages.RemoveAt(fromIndex + 1);
                }

                Modified();
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// ページのグループからページを削除します。
        /// </summary>
        /// <param name="id">ページの識別子です。</param>
        public void DeletePage(uint id)
        {
            if (m_element != null)
            {
                XmlPageBase page = m_element[id];
                base.ValidateNull(page, "PageBase");

                // Removal is by element reference, so exactly the element found by id is removed.
                m_element.Pages.Remove(page);

                Modified();
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// 識別子からグループのインデックスを取得します。
        /// </summary>
        /// <param name="id">ページの識別子です。</param>
        public int IndexOfPage(uint id)
        {
            if (m_element != null)
            {
                XmlPageBase page = m_element[id];
                base.ValidateNull(page, "PageBase");

                // Returns the position of the element found by identifier; the check above means a
                // missing page throws instead of returning a value.
                return m_element.Pages.IndexOf(page);
            }
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// ページの総数を取得します。
        /// </summary>
        public int PageCount
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.Pages.Count;
                }

                else throw new InvalidOperationException();
            }
        }
    }//インターフェースクラスの終わり
}//名前空間の終わり
