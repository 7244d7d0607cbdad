/*
 * Watermark wrapper over XmlWaterMarkBlock: every text property comes from ImpITextBlock, and it
 * only reports GraphicsType.WaterMarkBlock and clones its element into a new wrapper that shares
 * the same package context.
 */
namespace Galsavo.Packaging.Graphics
{
    class ImpIWaterMarkBlock<TRoot> : ImpITextBlock<TRoot>, IWaterMarkBlock
    {
        public ImpIWaterMarkBlock(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart, TRoot rootElement, XmlWaterMarkBlock element) : base(packEntry, packagePart, rootElement, element) { }

        public override GraphicsType DrawingType { get { return GraphicsType.WaterMarkBlock; } }

        public override ImpIDrawingBase<TRoot> Clone()
        {
            if (m_element != null) { return new ImpIWaterMarkBlock<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlWaterMarkBlock)m_element.Clone()); }
            throw new System.InvalidOperationException();
        }
    }
}
