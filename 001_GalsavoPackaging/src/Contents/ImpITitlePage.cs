/*
 * Wraps a title-page XML element so it can be edited through the page interface. Storage and
 * update behaviour come from ImpIPageBase; this class only fixes the page type and supplies Clone.
 */
using System.IO.Packaging;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// ImpITitlePageクラス
    /// </summary>
    /// <remarks>
    /// ITitlePage経由でのデータ格納/更新のための実装クラス
    /// </remarks>
    internal class ImpITitlePage : ImpIPageBase
    {
        /// <summary>
        /// ImpITitlePageクラスのコンストラクタ
        /// </summary>
        /// <param name="packEntry">GalsavoPackageオブジェクト</param>
        /// <param name="packagePart">PackagePartオブジェクト</param>
        /// <param name="contents">Contents要素オブジェクト</param>
        /// <param name="page">Page要素オブジェクト</param>
        public ImpITitlePage(GalsavoPackage packEntry, PackagePart packagePart, XmlContents contents, XmlTitlePage page)
            : base(packEntry, packagePart, contents, page) {}

        /// <summary>
        /// 自クラスのオブジェクトを複製する
        /// </summary>
        /// <returns>実装クラスのオブジェクト</returns>
        public override ImpIPageBase Clone()
        {
            if (m_element != null)
            {
                // The copy gets a clone of the page element but shares the package, the part and
                // the contents root with this wrapper.
                return new ImpITitlePage(m_packEntry, m_packagePart, m_rootElement, (XmlTitlePage)m_element.Clone());
            }
            else
            {
                // With no element, Clone returns null instead of throwing.
                return null;
            }
        }

        /// <summary>
        /// ページタイプ(表紙)
        /// </summary>
        public override PageType PageType
        {
            get
            {
                // The value is constant and does not read the element, so it is valid even when no
                // element is wrapped.
                return PageType.TitlePage;
            }
        }
    }
}
