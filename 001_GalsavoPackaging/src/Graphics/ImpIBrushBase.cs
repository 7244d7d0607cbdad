/*
 * Base for brush wrappers over a generic root, giving each concrete brush the shared IsParent flag
 * and access to the raw XmlBrushBase element. Subclasses fix BrushType and supply Clone, which
 * ImpIGraphicsHost.CopyBrush calls after casting the brush to this type.
 */
using System;
using System.IO.Packaging;
namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// ブラシの要素の抽象インターフェースです。
    /// </summary>
    internal abstract class ImpIBrushBase<TRoot> : XmlElementInterfaceBase<XmlBrushBase, TRoot>, IBrushBase
    {
        /// <summary>
        /// ブラシの種類です。継承先で指定します。
        /// </summary>
        public abstract BrushType BrushType { get; }

        /// <summary>
        /// ブラシの要素です。
        /// </summary>
        public XmlBrushBase BrushBase
        {
            // Returned without a null check, so this is null when no element is wrapped.
            get { return m_element; }
        }

        /// <summary>
        /// ブラシの色を親の要素から取得、設定するか判定をします。
        /// </summary>
        public bool IsParent
        {
            get
            {
                if(m_element != null)
                {
                    return m_element.IsParent;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if(m_element != null)
                {
                    // The flag is written into the element in memory before Modified runs; a null
                    // element throws instead.
                    m_element.IsParent = value;
                    Modified();
                    return;
                }
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="packEntry">パッケージエントリのインスタンスです。</param>
        /// <param name="packagePart">パッケージパートのインスタンスです。</param>
        /// <param name="rootElement"> ルートのインスタンスです。</param>
        /// <param name="element">この抽象クラスの継承クラスが持つ要素の参照です。</param>
        public ImpIBrushBase(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement,
                            XmlBrushBase element)
            : base(packEntry, packagePart, rootElement, element)
        { }

        /// <summary>
        /// ブラシの要素を複製します。
        /// </summary>
        /// <returns>このブラシのインスタンスを返します。</returns>
        public abstract ImpIBrushBase<TRoot> Clone();
    }
}//名前空間の終わり
