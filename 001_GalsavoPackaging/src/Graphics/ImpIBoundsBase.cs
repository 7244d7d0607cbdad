/*
 * Exposes an XmlBoundsBase element through IBoundsBase: getters read the element, while setters
 * write it and call Modified so the owning package is flagged as changed. Every accessor throws
 * InvalidOperationException when the wrapper has no element.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// バウンディングボックスを持つ図形及びテキスト系IFを実装したクラスの基底クラス
    /// </summary>
    /// <typeparam name="TRoot"></typeparam>
    internal abstract class ImpIBoundsBase<TRoot> : ImpIDrawingBase<TRoot>, IBoundsBase
    {
        public ImpIBoundsBase (GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlBoundsBase element) : base (packEntry, packagePart, rootElement, element) { }

        public Rect BoundsRect
        {
            get
            {
                // The element stores the rectangle as a string; Rect.FromString and Rect.ToString
                // convert between it and Rect on each access.
                if (m_element != null) { return Rect.FromString(((XmlBoundsBase)m_element).BoundsRect); }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { ((XmlBoundsBase)m_element).BoundsRect = value.ToString(); Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        public IBrushBase Fill
        {
            get
            {
                // GetBrush builds a new wrapper on every read and yields null for a missing or
                // non-solid fill.
                if (m_element != null) { return GetBrush(((XmlBoundsBase)m_element).Fill); }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    // A brush may belong to only one element. An unowned brush is attached and
                    // marked as owned, an owned brush raises ArgumentException, and null falls
                    // through, leaving the current fill unchanged.
                    if (value != null && !((ImpIBrushBase<TRoot>)value).IsParent)
                    {
                        // The outgoing fill is released so it can be assigned to another element.
                        if (((XmlBoundsBase)m_element).Fill != null) { ((XmlBoundsBase)m_element).Fill.IsParent = false; }
                        ((XmlBoundsBase)m_element).Fill = ((ImpIBrushBase<TRoot>)value).BrushBase;
                        ((ImpIBrushBase<TRoot>)value).IsParent = true;
                        Modified();
                        return;
                    }
                    else if (value != null) { throw new ArgumentException("指定されたBrushはすでに他の要素で使用されています。", "value"); }
                }
                else { throw new InvalidOperationException(); }
                
            }
        }
    }
}
