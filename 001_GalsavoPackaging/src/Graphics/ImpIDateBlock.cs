/*
 * Date-block wrapper that inherits every text-block property and changes only the reported
 * GraphicsType and the type it clones into.
 */
namespace Galsavo.Packaging.Graphics
{
    class ImpIDateBlock<TRoot> : ImpITextBlock<TRoot>, IDateBlock
    {
        public ImpIDateBlock(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, TRoot rootElement, XmlDateBlock element) : base(packEntry, packagePart, rootElement, element) { }

        public override GraphicsType DrawingType { get { return GraphicsType.DateBlock; } }

        public override ImpIDrawingBase<TRoot> Clone()
        {
            // The XML element is cloned, so the copy gets a new Id, and the new wrapper shares
            // this one's package, part and root.
            if (m_element != null) { return new ImpIDateBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlDateBlock)m_element.Clone()); }
            throw new System.InvalidOperationException();
        }
    }
}
