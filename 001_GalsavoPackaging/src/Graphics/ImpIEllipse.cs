/*
 * Wraps an ellipse element; bounds handling comes from ImpIBoundsBase, and this class only fixes
 * the drawing type and clones its element.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 書き込み可能な楕円オブジェクトです。
    /// </summary>
    internal class ImpIEllipse<TRoot> : ImpIBoundsBase<TRoot>
    {
        /// <summary>
        /// 描画の種類です。継承先で指定します。
        /// </summary>
        public override GraphicsType DrawingType
        {
            // Reports Ellipse so callers can tell the kind of drawing without a type test.
            get { return GraphicsType.Ellipse; }
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="packEntry">パッケージエントリのインスタンスです。</param>
        /// <param name="packagePart">パッケージパートのインスタンスです。</param>
        /// <param name="rootElement"> ルートのインスタンスです。</param>
        /// <param name="element">この抽象クラスの継承クラスが持つ要素の参照です。</param>
        public ImpIEllipse(GalsavoPackage packEntry, PackagePart packagePart,  TRoot rootElement,
                            XmlEllipse element)
            : base(packEntry, packagePart, rootElement, element)
        { }

        /// <summary>
        /// 要素を複製します。
        /// </summary>
        /// <returns><see cref="ImpIDrawingBase{TRoot}"/>を継承したクラスのインスタンスです。</returns>
        public override ImpIDrawingBase<TRoot> Clone()
        {
            if(m_element != null)
            {
                // The cloned element is wrapped with the same package, part and root but is not
                // added to any host; DrawCopyGraphicsObj does that.
                return new ImpIEllipse<TRoot>(m_packEntry, m_packagePart,
                    m_rootElement,(XmlEllipse)m_element.Clone());
            }
            throw new InvalidOperationException();
        }
    }//クラスの終わり
}//名前空間の終わり
