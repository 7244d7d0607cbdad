/*
 * Wraps an XmlRectangle for the drawing interfaces. Bounds handling comes from ImpIBoundsBase;
 * this class only fixes the drawing type and supplies Clone, which throws
 * InvalidOperationException when no element is wrapped.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    internal class ImpIRectangle<TRoot> : ImpIBoundsBase<TRoot>
    {
        public ImpIRectangle(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlRectangle element)
            : base(packEntry, packagePart, rootElement, element) {}

        public override GraphicsType DrawingType
        {
            get
            {
                return GraphicsType.Rectangle;
            }
        }

        public override ImpIDrawingBase<TRoot> Clone()
        {
            if (m_element != null)
            {
                // The copy shares the package, the part and the root, but holds its own cloned
                // rectangle element.
                return new ImpIRectangle<TRoot>(
                    m_packEntry, m_packagePart, m_rootElement, (XmlRectangle)m_element.Clone());
            }
            throw new InvalidOperationException();
        }
    }
}
