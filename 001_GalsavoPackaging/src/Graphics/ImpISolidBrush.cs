/*
 * Exposes an XmlSolidBrush through the ISolidBrush interface; its only setting is the fill colour.
 * Unlike the drawing wrappers, a colour change is reported through Modified only when the brush is
 * a parent, as shown by IsParent. Clone and Color throw InvalidOperationException when no element
 * is wrapped.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    internal class ImpISolidBrush<TRoot> : ImpIBrushBase<TRoot>, ISolidBrush
    {
        public ImpISolidBrush(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlSolidBrush element)
            : base(packEntry, packagePart, rootElement, element) {}

        public override BrushType BrushType
        {
            get
            {
                // The fully qualified name makes it clear that the enum type, not this property,
                // is meant.
                return global::Galsavo.Packaging.Graphics.BrushType.SolidBrush;
            }
        }

        /// <summary>
        /// The new wrapper holds a copy of the XmlSolidBrush, so the two brushes are independent.
        /// </summary>
        public override ImpIBrushBase<TRoot> Clone()
        {
            if (m_element != null)
            {
                return new ImpISolidBrush<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlSolidBrush)m_element.Clone());
            }
            throw new InvalidOperationException();
        }

        public Color Color
        {
            get
            {
                if (m_element != null)
                {
                    return ((XmlSolidBrush)m_element).Color;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlSolidBrush)m_element).Color = value;
                    // When IsParent is false the colour still changes on the element, but Modified
                    // is not called.
                    if (IsParent)
                    {
                        Modified();
                    }
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
