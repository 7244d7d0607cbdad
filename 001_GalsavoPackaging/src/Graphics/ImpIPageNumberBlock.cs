/*
 * Exposes an XmlPageNumberBlock through the IPageNumberBlock interface. It adds page-number
 * settings to the text-block behaviour inherited from ImpITextBlock. The three properties pass
 * values straight through to the element's DynamicAlign, StartPage and StartPageNumber attributes,
 * with no range checks beyond the UInt16 type. Each setter calls Modified after writing. Clone and
 * the three properties throw InvalidOperationException when no element is wrapped, while
 * DrawingType is a constant.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    internal class ImpIPageNumberBlock<TRoot> : ImpITextBlock<TRoot>, IPageNumberBlock
    {

        public ImpIPageNumberBlock(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlPageNumberBlock element)
            : base(packEntry, packagePart, rootElement, element) {}

        public override GraphicsType DrawingType
        {
            get
            {
                return GraphicsType.PageNumberBlock;
            }
        }

        public override ImpIDrawingBase<TRoot> Clone()
        {
            if (m_element != null)
            {
                // The new wrapper gets a cloned XmlPageNumberBlock, whose OnClone copies the three
                // page-number attributes before the base text-block members.
                return new ImpIPageNumberBlock<TRoot>(
                    m_packEntry, m_packagePart, m_rootElement, (XmlPageNumberBlock)m_element.Clone());
            }
            throw new InvalidOperationException();
        }

        public DynAlignType DynamicAlign
        {
            get
            {
                if (m_element != null)
                {
                    // The stored enum value is returned as it is, with no validation.
                    return ((XmlPageNumberBlock)m_element).DynamicAlign;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlPageNumberBlock)m_element).DynamicAlign = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public UInt16 StartPage
        {
            get
            {
                if (m_element != null)
                {
                    // StartPage and StartPageNumber are separate attributes: one marks where
                    // numbering begins, the other the number it begins with. Setting one never
                    // changes the other.
                    return ((XmlPageNumberBlock)m_element).StartPage;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlPageNumberBlock)m_element).StartPage = value;
                    Modified();
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public UInt16 StartPageNumber
        {
            get
            {
                if (m_element != null)
                {
                    // UInt16 limits the value to 0..65535; a larger number cannot reach the
                    // element through this property.
                    return ((XmlPageNumberBlock)m_element).StartPageNumber;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlPageNumberBlock)m_element).StartPageNumber = value;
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
