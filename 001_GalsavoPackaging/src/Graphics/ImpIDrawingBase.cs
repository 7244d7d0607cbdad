/*
 * Base wrapper that maps IDrawingBase onto an XmlDrawingBase: each getter reads the element, each
 * setter writes it and calls Modified to flag the package, and each accessor throws
 * InvalidOperationException when there is no element. Subclasses supply DrawingType, which tells
 * callers which concrete shape they hold, and Clone, which copies the element and wraps the copy
 * with the same package context.
 */
using System;
using System.IO.Packaging;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// 図形・テキスト・DateBlock等の基底IFを実装したクラスの基底クラス
    /// </summary>
    /// <typeparam name="TRoot"></typeparam>
    internal abstract class ImpIDrawingBase<TRoot> : XmlElementInterfaceBase<XmlDrawingBase, TRoot>, IDrawingBase
    {
        public abstract GraphicsType DrawingType { get; }

        /// <summary>
        /// Gives direct access to the wrapped element, which may be null; unlike the properties it
        /// does not throw.
        /// </summary>
        public XmlDrawingBase XmlDrawingBase { get { return m_element; } }

        public ImpIDrawingBase(GalsavoPackage packEntry, PackagePart packagePart, TRoot rootElement, XmlDrawingBase element) : base(packEntry, packagePart, rootElement, element) { }

        public abstract ImpIDrawingBase<TRoot> Clone();

        /// <summary>
        /// Read-only, because CloneableBase assigns the Id when the element is constructed, or the
        /// Id attribute sets it when the element is read from XML.
        /// </summary>
        public uint Identifier
        {
            get
            {
                if (m_element != null) { return m_element.Id; }
                throw new InvalidOperationException();
            }
        }

        public RegionType TargetRegion
        {
            get
            {
                if (m_element != null) { return m_element.TargetRegion; }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.TargetRegion = value; Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        public Matrix RenderTransform
        {
            get
            {
                // The element keeps the transform as a string; each read parses it with
                // Matrix.FromString, and each write stores Matrix.ToString.
                if (m_element != null) { return Matrix.FromString(m_element.RenderTransform); }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.RenderTransform = value.ToString(); Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        public double Stroke
        {
            get
            {
                if (m_element != null) { return m_element.Stroke; }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.Stroke = value; Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        public IBrushBase StrokeColor
        {
            get
            {
                if (m_element != null) { return GetBrush(m_element.StrokeColor); }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null)
                {
                    // Same single-owner rule as Fill: an unowned brush is attached and flagged, an
                    // owned one raises ArgumentException, and null is ignored, so this setter
                    // cannot clear the stroke colour.
                    if (value != null && !((ImpIBrushBase<TRoot>)value).IsParent)
                    {
                        // Releasing the old brush lets it be reused on another element.
                        if (m_element.StrokeColor != null) { m_element.StrokeColor.IsParent = false; }
                        m_element.StrokeColor = ((ImpIBrushBase<TRoot>)value).BrushBase;
                        ((ImpIBrushBase<TRoot>)value).IsParent = true;
                        Modified();
                        return;
                    }
                    else if (value != null) { throw new ArgumentException("指定されたBrushはすでに他の要素で使用されています。", "value"); }
                }
                else { throw new InvalidOperationException(); }
            }
        }

        public LineDashType LineDash
        {
            get
            {
                if (m_element != null) { return m_element.LineDash; }
                throw new InvalidOperationException();
            }
            set
            {
                if (m_element != null) { m_element.LineDash = value; Modified(); return; }
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Only XmlSolidBrush is wrapped, and any other brush type or null gives null. Each call
        /// creates a new ImpISolidBrush over the same XML brush, sharing this wrapper's package,
        /// part and root.
        /// </summary>
        protected ImpIBrushBase<TRoot> GetBrush(XmlBrushBase brush)
        {
            ImpIBrushBase<TRoot> newBrush = null;
            if (brush is XmlSolidBrush) { newBrush = new ImpISolidBrush<TRoot>(m_packEntry, m_packagePart, m_rootElement, (XmlSolidBrush)brush); }
            return newBrush;
        }

    }
}
