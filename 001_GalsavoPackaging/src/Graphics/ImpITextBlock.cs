/*
 * Wraps an XmlTextBlock, adding text alignment, orientation, content and font style to the bounds,
 * fill and stroke properties it inherits. Getters read the XML element, setters write it and call
 * Modified to flag the package, and every property throws InvalidOperationException when there is
 * no element. The date and watermark wrappers derive from it and override only DrawingType and
 * Clone.
 */
using System;

namespace Galsavo.Packaging.Graphics
{
    class ImpITextBlock<TRoot> : ImpIBoundsBase<TRoot>, ITextBlock
    {
        public ImpITextBlock(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, TRoot rootElement, XmlTextBlock element) : base(packEntry,packagePart, rootElement, element) { }

        /// <summary>
        /// Subclasses override this so a date or watermark block is not reported as a plain text
        /// block.
        /// </summary>
        public override GraphicsType DrawingType { get { return GraphicsType.TextBlock; } }

        public override ImpIDrawingBase<TRoot> Clone()
        {
            // Clones the XML element, which gives the copy a new Id, and wraps it with the same
            // package, part and root. With no element it returns null rather than throwing, so
            // callers must check the result.
            if (m_element != null) { return new ImpITextBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlTextBlock)m_element.Clone()); }
            return null;
        }

        public VAlignType VerticalTextAlign
        {
            get
            {
                if (m_element != null) { return ((XmlTextBlock)m_element).VerticalTextAlign; }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { ((XmlTextBlock)m_element).VerticalTextAlign = value; Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        public HAlignType HorizontalTextAlign
        {
            get
            {
                if (m_element != null) { return ((XmlTextBlock)m_element).HorizontalTextAlign; }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { ((XmlTextBlock)m_element).HorizontalTextAlign = value; Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        public OrientationType TextOrientation
        {
            get
            {
                if (m_element != null) { return ((XmlTextBlock)m_element).TextOrientation; }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { ((XmlTextBlock)m_element).TextOrientation = value; Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        public string Text
        {
            get
            {
                // Text is an XML attribute. A null value is stored as it is, and XmlSerializer
                // then leaves the attribute out.
                if (m_element != null) { return ((XmlTextBlock)m_element).Text; }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { ((XmlTextBlock)m_element).Text = value; Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        public FontStyle FontStyle
        {
            get
            {
                if (m_element != null) { return ((XmlTextBlock)m_element).FontStyle; }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { ((XmlTextBlock)m_element).FontStyle = value; Modified(); return; }
                throw new InvalidOperationException();
            }
        }
    }
}
