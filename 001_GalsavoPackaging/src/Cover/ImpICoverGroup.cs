/*
 * Exposes the cover-group XML part through wrapper objects. Each getter validates the loaded
 * instance, then builds a new graphics host or PDF reference wrapper over one collection of the
 * XmlCoverGroup root: the variable form, or the graphics or reference of the front or back cover.
 * Wrappers are created on every call and are never cached; they all share the package entry,
 * package part and root object held by the base class. ClearAllGraphicsData empties every
 * collection and strips image relationships from the package. The two emptiness properties check
 * both the side-specific lists and the region each variable-form drawing targets.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galsavo.Packaging.Cover
{
    internal class ImpICoverGroup : XmlPartsInterfaceBase<XmlCoverGroup>, ICoverGroup
    {

        /// <summary>
        /// Both arguments go to the base unchanged; the members below read m_packEntry,
        /// m_packagePart and m_xmlInstanse, which come from that base class.
        /// </summary>
        internal ImpICoverGroup(GalsavoPackage packEntry, System.IO.Packaging.PackagePart packagePart)
            : base(packEntry, packagePart)
        {

        }

        /// <summary>
        /// CoverGroup 中の 表紙カスタムオブジェクト を取得します。
        /// </summary>
        public Graphics.IGraphicsHost GetVariableForm()
        {
            // ValidateInstanse runs first in every member here, before m_xmlInstanse is
            // dereferenced.
            ValidateInstanse();
            // The variable form is handed over as one list that holds drawings for both sides,
            // which is why the emptiness properties below inspect each drawing's TargetRegion.
            return new Graphics.ImpIGraphicsHost<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.VariableForm);
        }
        /// <summary>
        /// CoverGroup 中の 表カスタムオブジェクト を取得します。
        /// </summary>
        public Graphics.IGraphicsHost GetFrontCoverGraphics()
        {
            ValidateInstanse();
            // Reaches through FrontCover to its Graphics list; the reference getters below use the
            // Reference member of the same FrontCover or BackCover object.
            return new Graphics.ImpIGraphicsHost<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.FrontCover.Graphics);
        }

        /// <summary>
        /// CoverGroup 中の 裏カスタムオブジェクト を取得します。
        /// </summary>
        public Graphics.IGraphicsHost GetBackCoverGraphics()
        {
            ValidateInstanse();
            return new Graphics.ImpIGraphicsHost<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.BackCover.Graphics);
        }

        /// <summary>
        /// CoverGroup 中の 表PDF参照 を取得します。
        /// </summary>
        public Pdf.IReference GetFrontCoverReference()
        {
            ValidateInstanse();
            return new Pdf.ImpIReference<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.FrontCover.Reference);
        }

        /// <summary>
        /// CoverGroup 中の 裏PDF参照 を取得します。
        /// </summary>
        public Pdf.IReference GetBackCoverReference()
        {
            ValidateInstanse();
            return new Pdf.ImpIReference<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.BackCover.Reference);
        }

        /// <summary>
        /// Clears in two stages: first the five XML collections through the wrappers' own
        /// DeleteAllGraphics and DeleteAllPdfRef, then the image parts and image relationships in
        /// the package.
        /// </summary>
        public void ClearAllGraphicsData()
        {
            ValidateInstanse();
            new Graphics.ImpIGraphicsHost<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.VariableForm).DeleteAllGraphics();
            new Graphics.ImpIGraphicsHost<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.FrontCover.Graphics).DeleteAllGraphics();
            new Graphics.ImpIGraphicsHost<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.BackCover.Graphics).DeleteAllGraphics();
            new Pdf.ImpIReference<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.FrontCover.Reference).DeleteAllPdfRef();
            new Pdf.ImpIReference<XmlCoverGroup>(m_packEntry, m_packagePart, m_xmlInstanse, m_xmlInstanse.BackCover.Reference).DeleteAllPdfRef();

            // Only relationships of the image type ("bin-image" from PackageHelper) are touched;
            // relationships of other types on this part stay in place.
            var rels = m_packagePart.GetRelationshipsByType(PackageHelper.GetRelationshipTypeString(RelationshipType.Image));
            var lstRet = new List<string>();
            foreach (var rel in rels)
            {
                // A relationship whose target part no longer exists is still queued for removal,
                // so dangling image relationships are cleared too.
                if (m_packagePart.Package.PartExists(rel.TargetUri))
                {
                    m_packagePart.Package.DeletePart(rel.TargetUri);
                }
                lstRet.Add(rel.Id);
            }
            // Ids are gathered in the first loop and deleted in this second one, so the
            // relationship collection is not changed while it is still being enumerated.
            foreach (var id in lstRet)
            {
                m_packagePart.DeleteRelationship(id);
            }

            // Modified is called once, after both the XML lists and the package contents have been
            // changed.
            Modified();
        }

        /// <summary>
        /// CoverGroup における ｶｽﾀﾑｵﾌﾞｼﾞｪｸﾄ が表紙オブジェクトに 1 つもない場合 True。
        /// </summary>   
        public bool IsFrontCoverGraphicsEmpty
        {
            get
            {
                ValidateInstanse();
                // Front counts as empty only if three tests pass: there are no front graphics, no
                // front PDF refs, and no variable-form drawing aimed at a front region. Example:
                // with both front lists empty but one drawing targeting Cover4, the result is
                // false.
                if (m_xmlInstanse.FrontCover.Graphics.Count == 0 && m_xmlInstanse.FrontCover.Reference.PdfRefs.Count == 0)
                {
                    // The foreach casts each variable-form entry to XmlDrawingBase, so every entry
                    // must be of that type.
                    foreach (Galsavo.Packaging.Graphics.XmlDrawingBase item in m_xmlInstanse.VariableForm)
                    {
                        // CoverSpine counts toward the front side only; the back test ignores it,
                        // so a spine drawing never makes the back side non-empty.
                        if (item.TargetRegion == RegionType.CoverFront || item.TargetRegion == RegionType.Cover1 || item.TargetRegion == RegionType.Cover4 || item.TargetRegion == RegionType.CoverSpine)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }

        /// <summary> CoverGroup における ｶｽﾀﾑｵﾌﾞｼﾞｪｸﾄ が裏表紙オブジェクトに 1 つもない場合 True。 </summary>
        public bool IsBackCoverGraphicsEmpty
        {
            get
            {
                ValidateInstanse();
                if (m_xmlInstanse.BackCover.Graphics.Count == 0 && m_xmlInstanse.BackCover.Reference.PdfRefs.Count == 0)
                {
                    foreach (Galsavo.Packaging.Graphics.XmlDrawingBase item in m_xmlInstanse.VariableForm)
                    {
                        // Back regions are CoverBack, Cover2 and Cover3; the first matching
                        // drawing ends the scan with false.
                        if (item.TargetRegion == RegionType.CoverBack || item.TargetRegion == RegionType.Cover2 || item.TargetRegion == RegionType.Cover3)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }


            }

        }

    }

}
