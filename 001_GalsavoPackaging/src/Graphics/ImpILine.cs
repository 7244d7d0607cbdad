/*
 * Exposes an XmlLine element through the ILine interface. The element stores its start and end
 * points as text; the properties convert that text to and from Point values. Clone and both point
 * properties throw InvalidOperationException when no element is wrapped. Each setter writes the
 * text and then calls Modified, so the base class records the change.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    internal class ImpILine<TRoot> : ImpIDrawingBase<TRoot>, ILine
    {
        public ImpILine(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlLine element)
            : base(packEntry, packagePart, rootElement, element) {}

        public override GraphicsType DrawingType
        {
            get
            {
                return GraphicsType.Line;
            }
        }

        public override ImpIDrawingBase<TRoot> Clone()
        {
            if (m_element != null)
            {
                // The copy wraps a clone of the XmlLine, so it has its own element while sharing
                // the package, the part and the root.
                return new ImpILine<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlLine)m_element.Clone());
            }
            throw new InvalidOperationException();
        }

        public Point StartPoint
        {
            get
            {
                if (m_element != null)
                {
                    // The point is parsed from the attribute text on every read and nothing is
                    // cached, so the result always follows the current attribute.
                    return Point.FromString(((XmlLine)m_element).StartPoint);
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlLine)m_element).StartPoint = value.ToString();
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public Point EndPoint
        {
            get
            {
                if (m_element != null)
                {
                    return Point.FromString(((XmlLine)m_element).EndPoint);
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlLine)m_element).EndPoint = value.ToString();
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
