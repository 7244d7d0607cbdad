/*
 * Exposes an XmlSerialNumberBlock through the ISerialNumberBlock interface, on top of the
 * text-block behaviour from ImpITextBlock. Its only added setting is StartNumber, which is passed
 * straight through to the element attribute. Writes are followed by Modified. Clone and
 * StartNumber throw InvalidOperationException when no element is wrapped.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    internal class ImpISerialNumberBlock<TRoot> : ImpITextBlock<TRoot>, ISerialNumberBlock
    {
        public ImpISerialNumberBlock(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlSerialNumberBlock element)
            : base(packEntry, packagePart, rootElement, element) {}

        public override GraphicsType DrawingType
        {
            get
            {
                return GraphicsType.SerialNumberBlock;
            }
        }

        public override ImpIDrawingBase<TRoot> Clone()
        {
            if (m_element != null)
            {
                // The cloned element copies StartNumber and then the text-block members through
                // its OnClone chain.
                return new ImpISerialNumberBlock<TRoot>(
                    m_packEntry, m_packagePart, m_rootElement, (XmlSerialNumberBlock)m_element.Clone());
            }
            throw new InvalidOperationException();
        }

        public UInt16 StartNumber
        {
            get
            {
                if (m_element != null)
                {
                    // The value is stored as UInt16, so it is limited to 0..65535 and is never
                    // negative.
                    return ((XmlSerialNumberBlock)m_element).StartNumber;
                }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    ((XmlSerialNumberBlock)m_element).StartNumber = value;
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
