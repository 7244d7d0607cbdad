/*
 * Wraps one page element of the contents document so callers can read and change its tray, layout
 * fields, graphics and reference. ImpIPageBase holds what plain pages and title pages share and
 * leaves Clone and PageType to subclasses, while ImpIPage adds the fields that exist only on
 * XmlPage. Most members check the wrapped element and throw InvalidOperationException when it is
 * null, and setters call Modified after writing.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// 整理前のページのインターフェースです
    /// </summary>
    internal abstract class ImpIPageBase : XmlElementInterfaceBase<XmlPageBase, XmlContents>, IPageBase
    {
        /// <summary>
        /// 要素を複製します。
        /// </summary>
        /// <returns><see cref="IPageBase"/>を継承したクラスのインスタンスです。</returns>
        public abstract ImpIPageBase Clone();

        /// <summary>
        /// 抽象ページのタイプです。
        /// </summary>
        public abstract PageType PageType { get; }

        /// <summary>
        /// rootElement is the contents root, and every wrapper built from this page, such as its
        /// graphics host, is handed it in turn.
        /// </summary>
        public ImpIPageBase(GalsavoPackage packEntry, PackagePart packagePart, XmlContents rootElement, 
            XmlPageBase page)
            : base(packEntry, packagePart, rootElement, page)
        { }

        /// <summary>
        /// ページの識別子を取得します。
        /// </summary>
        public uint Identifier
        {
            get { return m_element.Id; }
        }

        /// <summary>
        ///給紙トレイを設定します。
        /// </summary>
        public InputTrayType InputTray
        {
            get
            {
                if (m_element != null)
                {
                    return m_element.InputTray;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    // The value is written into the element in memory; the part's stream is not
                    // touched here.
                    m_element.InputTray = value;
                    Modified();
                }
                else throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// ページのグラフィックスを取得します。
        /// </summary>
        /// <returns>グラフィックスのインターフェースを返します。</returns>
        public Graphics.IGraphicsHost GetGraphics()
        {
            if (m_element != null)
            {
                // The host edits this page's own Graphics collection, and the contents root is
                // passed on so nested wrappers stay tied to the same document.
                return new Graphics.ImpIGraphicsHost<XmlContents>(m_packEntry, m_packagePart,
                    m_rootElement, m_element.Graphics);
            }
            throw new InvalidOperationException();
        }
    }//クラスの終わり

    /// <summary>
    /// ページのインターフェースです。
    /// </summary>
    internal class ImpIPage : ImpIPageBase, IPage
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="packEntry">パッケージエントリへの参照です。</param>
        /// <param name="packagePart">パーツへの参照です。</param>
        public ImpIPage(GalsavoPackage packEntry, PackagePart packagePart, XmlContents contents,
            XmlPage page)
            : base(packEntry, packagePart, contents, page)
        { }

        /// <summary>
        /// 要素を複製します。
        /// </summary>
        /// <returns><see cref="IPageBase"/>を継承したクラスのインスタンスです。</returns>
        public override ImpIPageBase Clone()
        {
            if (m_element != null)
            {
                // The copy gets a new wrapper but is not inserted into any group;
                // ImpIPageGroup.CopyPage clones the element itself and appends it.
                return new ImpIPage(m_packEntry, m_packagePart, m_rootElement,
                    (XmlPage)m_element.Clone());
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// 抽象ページのタイプです。
        /// </summary>
        public override PageType PageType
        {
            // A fixed tag that lets callers tell plain pages from title pages without a type test.
            get { return PageType.Page; }
        }

        /// <summary>
        /// 割り付けの種類を取得、設定します。
        /// </summary>
        public NupType Nup
        {
            get
            {
                if (m_element != null)
                {
                    // The cast holds for any element passed through the constructor, which only
                    // accepts XmlPage.
                    return ((XmlPage)m_element).Nup;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlPage)m_element).Nup = value;
                    Modified();
                }
                else throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 割り付けの方向を取得、設定します。
        /// </summary>
        public NupOrientationType NupOrientation
        {
            get
            {
                if (m_element != null)
                {
                    return ((XmlPage)m_element).NupOrientation;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlPage)m_element).NupOrientation = value;
                    Modified();
                }
                else throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// ページの参照を取得します。
        /// </summary>
        /// <returns>参照のインターフェースを返します。</returns>
        public Pdf.IReference GetReference()
        {
            if (m_element != null)
            {
                // The reference wrapper edits the page's Reference element in place.
                return new Pdf.ImpIReference<XmlContents>(m_packEntry, m_packagePart,
                    m_rootElement, ((XmlPage)m_element).Reference);
            }
            throw new InvalidOperationException();
        }
    }//クラスの終わり
}//ネームスぺースの終わり
