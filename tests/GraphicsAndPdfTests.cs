/*
 * Tests drawings on graphics hosts, and the PDF entries and references a document keeps. Most
 * tests finish with SaveAndReload, so what the library writes is also read back. NewPage and
 * NewPageGraphics build the contents, page group and page chain that page-level tests need. Small
 * text files written through PathOf serve as image, thumbnail or PDF data, and exported files are
 * compared by their text.
 */
using System;
using System.IO;
using System.Linq;
using Galsavo.Packaging;
using Galsavo.Packaging.Contents;
using Galsavo.Packaging.Cover;
using Galsavo.Packaging.Document;
using Galsavo.Packaging.Graphics;
using Galsavo.Packaging.Pdf;
using Xunit;

namespace Galsavo.Tests
{
    public partial class PackageTests
    {
        /// <summary>
        /// Shared colour that Assert.Equal compares against colours read back after save and load.
        /// </summary>
        private static readonly Color Red = new Color(0xFF, 0xFF, 0, 0, false);

        private IGraphicsHost NewPageGraphics(IDocument document)
        {
            return NewPage(document).GetGraphics();
        }

        private IPageBase NewPage(IDocument document)
        {
            // Each call creates new contents for the document. A second call on the same document
            // would replace the earlier contents and retire their wrappers, as
            // ReplacingAPartRemovesItsChildrenAndRetiresItsWrappers shows.
            return document.CreateContents().AddPageGroup().AddPage(PageType.Page);
        }

        [Fact]
        public void EveryGraphicsTypeIsDrawnFoundMovedAndDeleted()
        {
            IGraphicsHost host = NewPageGraphics(m_package.CreateDocument(AppType.BookletApp));
            // One object of every GraphicsType is drawn in enum order, so each object's index
            // equals its type's position in the enum.
            foreach (GraphicsType type in Enum.GetValues(typeof(GraphicsType)))
            {
                Assert.Equal(type, host.DrawGraphicsObj(type).DrawingType);
            }
            // Index 8 is the ninth object drawn. The count of 9 after reload, with one copy added
            // and one object deleted, shows there are nine types.
            IDrawingBase last = host.GetGraphicsObjFromIndex(8);

            // Trace with objects t0 to t8: moving 8 to 0 gives [t8, t0 … t7]; moving 0 to 1 gives
            // [t0, t8, t1 …]; moving 1 to 0 restores [t8, t0 …].
            host.MoveGraphics(8, 0);
            Assert.Equal(0, host.IndexOfGraphicsObj(last.Identifier));
            Assert.Equal(GraphicsType.WaterMarkBlock, host.GetGraphicsObj(last.Identifier).DrawingType);
            host.MoveGraphics(0, 1);
            Assert.Equal(1, host.IndexOfGraphicsObj(last.Identifier));
            host.MoveGraphics(1, 0);
            // Index 1 now holds t0, which the asserts show is a Line. The copy gets a new
            // identifier.
            IDrawingBase copy = host.DrawCopyGraphicsObj(host.GetGraphicsObjFromIndex(1));
            Assert.NotEqual(host.GetGraphicsObjFromIndex(1).Identifier, copy.Identifier);
            Assert.Equal(GraphicsType.Line, copy.DrawingType);
            host.DeleteGraphics(last.Identifier);
            // Looking up a deleted identifier throws ArgumentException rather than returning null.
            Assert.Throws<ArgumentException>(() => host.GetGraphicsObj(last.Identifier));

            host = SaveAndReload().GetContents().GetPageGroup(0).GetPageFromIndex(0).GetGraphics();
            // Nine drawn, one copy added and t8 deleted from the front leaves nine, with the Line
            // t0 back at index 0.
            Assert.Equal(9, host.GraphicsObjCount);
            Assert.Equal(GraphicsType.Line, host.GetGraphicsObjFromIndex(0).DrawingType);
            // DeleteAllGraphics empties the host in one call.
            host.DeleteAllGraphics();
            Assert.Equal(0, host.GraphicsObjCount);
        }

        [Fact]
        public void GraphicsPropertiesSurviveSaveAndLoad()
        {
            IGraphicsHost host = NewPageGraphics(m_package.CreateDocument(AppType.BookletApp));
            IDrawingBase rectangle = host.DrawGraphicsObj(GraphicsType.Rectangle);
            ((IBoundsBase)rectangle).BoundsRect = new Rect(1, 2, 30, 40);
            rectangle.RenderTransform = new Matrix(2, 0, 0, 2, 5, 6);
            rectangle.Stroke = 1.5;
            rectangle.LineDash = LineDashType.Chain2;
            rectangle.TargetRegion = RegionType.Cover4;
            ISolidBrush fill = (ISolidBrush)host.CreateBrush(BrushType.SolidBrush);
            fill.Color = Red;
            ((IBoundsBase)rectangle).Fill = (IBrushBase)fill;
            // The stroke gets a brush of its own from CreateBrush, separate from the fill.
            rectangle.StrokeColor = host.CreateBrush(BrushType.SolidBrush);
            // A brush already set as the rectangle's fill is refused as another object's stroke,
            // so reuse needs CopyBrush. The ellipse drawn here still becomes index 1.
            Assert.Throws<ArgumentException>(() => host.DrawGraphicsObj(GraphicsType.Ellipse).StrokeColor = (IBrushBase)fill);
            ILine line = (ILine)host.DrawGraphicsObj(GraphicsType.Line);
            line.StartPoint = new Point(1, 1);
            line.EndPoint = new Point(9, 8);
            // A PageNumberBlock is also an ITextBlock. Text and font are set through that
            // interface, and numbering through IPageNumberBlock.
            ITextBlock text = (ITextBlock)host.DrawGraphicsObj(GraphicsType.PageNumberBlock);
            text.Text = "- # -";
            text.VerticalTextAlign = VAlignType.Bottom;
            text.HorizontalTextAlign = HAlignType.Right;
            text.TextOrientation = OrientationType.Horizontal;
            text.FontStyle = new FontStyle { FontFamily = "Mincho", FontSize = 9, FontColor = Red, IsBold = true, IsUnderLine = true };
            IPageNumberBlock number = (IPageNumberBlock)text;
            number.DynamicAlign = DynAlignType.Outer;
            number.StartPage = 3;
            number.StartPageNumber = 10;
            ((ISerialNumberBlock)host.DrawGraphicsObj(GraphicsType.SerialNumberBlock)).StartNumber = 100;

            host = SaveAndReload().GetContents().GetPageGroup(0).GetPageFromIndex(0).GetGraphics();

            rectangle = host.GetGraphicsObjFromIndex(0);
            Assert.Equal("1, 2, 30, 40", ((IBoundsBase)rectangle).BoundsRect.ToString());
            // The matrices are compared through their string forms.
            Assert.Equal(new Matrix(2, 0, 0, 2, 5, 6).ToString(), rectangle.RenderTransform.ToString());
            Assert.Equal(1.5, rectangle.Stroke);
            Assert.Equal(LineDashType.Chain2, rectangle.LineDash);
            Assert.Equal(RegionType.Cover4, rectangle.TargetRegion);
            Assert.Equal(Red, ((ISolidBrush)((IBoundsBase)rectangle).Fill).Color);
            // Only the brush type is checked for the stroke, since no colour was set on it.
            Assert.Equal(BrushType.SolidBrush, rectangle.StrokeColor.BrushType);
            line = (ILine)host.GetGraphicsObjFromIndex(2);
            Assert.Equal("9, 8", line.EndPoint.ToString());
            text = (ITextBlock)host.GetGraphicsObjFromIndex(3);
            Assert.Equal("- # -", text.Text);
            Assert.Equal(VAlignType.Bottom, text.VerticalTextAlign);
            Assert.Equal(HAlignType.Right, text.HorizontalTextAlign);
            Assert.Equal(OrientationType.Horizontal, text.TextOrientation);
            Assert.Equal("Mincho", text.FontStyle.FontFamily);
            Assert.Equal(9, text.FontStyle.FontSize);
            Assert.Equal(Red, text.FontStyle.FontColor);
            // IsItalic was never set and must read back as false.
            Assert.True(text.FontStyle.IsBold && text.FontStyle.IsUnderLine && !text.FontStyle.IsItalic);
            number = (IPageNumberBlock)text;
            Assert.Equal(DynAlignType.Outer, number.DynamicAlign);
            Assert.Equal(3, number.StartPage);
            Assert.Equal(10, number.StartPageNumber);
            Assert.Equal(100, ((ISerialNumberBlock)host.GetGraphicsObjFromIndex(4)).StartNumber);
        }

        [Fact]
        public void ImageBlocksStoreExportAndCopyTheirImage()
        {
            IGraphicsHost host = NewPageGraphics(m_package.CreateDocument(AppType.BookletApp));
            IImageBlock image = (IImageBlock)host.DrawGraphicsObj(GraphicsType.ImageBlock);
            // SetImageData reads the file at this path, which PathOf has just written.
            image.SetImageData(PathOf("in.png", "image bytes"));
            image.ImageOrigin = new Point(3, 4);
            image.ImageScale = 0.5;
            // The copy becomes index 1, and it is the object exported after reload, so it must
            // carry the image data too.
            host.DrawCopyGraphicsObj((IDrawingBase)image);

            host = SaveAndReload().GetContents().GetPageGroup(0).GetPageFromIndex(0).GetGraphics();
            image = (IImageBlock)host.GetGraphicsObjFromIndex(1);
            image.GetImageData(PathOf("out.png"));
            Assert.Equal("image bytes", File.ReadAllText(PathOf("out.png")));
            Assert.Equal("3, 4", image.ImageOrigin.ToString());
            Assert.Equal(0.5, image.ImageScale);
            // The package is disposed before reload.rp, saved by SaveAndReload, is opened as a
            // zip.
            m_package.Dispose();
            using (var zip = System.IO.Compression.ZipFile.OpenRead(PathOf("reload.rp")))
            {
                // Two entries under resources/ mean the original and the copy each store their own
                // image.
                Assert.Equal(2, zip.Entries.Count(entry => entry.FullName.StartsWith("resources/")));
            }
        }

        [Fact]
        public void EveryGraphicsHostKeepsItsDrawings()
        {
            // Four hosts besides page graphics each keep their own drawings: the contents' dynamic
            // form, the cover's variable form, and the front and back cover graphics.
            IDocument document = m_package.CreateDocument(AppType.BookletApp);
            document.CreateContents().GetDynamicForm().DrawGraphicsObj(GraphicsType.DateBlock);
            ICoverGroup cover = document.CreateCoverGroup();
            cover.GetVariableForm().DrawGraphicsObj(GraphicsType.WaterMarkBlock);
            cover.GetFrontCoverGraphics().DrawGraphicsObj(GraphicsType.Ellipse);
            cover.GetBackCoverGraphics().DrawGraphicsObj(GraphicsType.TextBlock);

            document = SaveAndReload();
            cover = document.GetCoverGroup();
            Assert.Equal(GraphicsType.DateBlock, document.GetContents().GetDynamicForm().GetGraphicsObjFromIndex(0).DrawingType);
            Assert.Equal(GraphicsType.WaterMarkBlock, cover.GetVariableForm().GetGraphicsObjFromIndex(0).DrawingType);
            Assert.Equal(GraphicsType.Ellipse, cover.GetFrontCoverGraphics().GetGraphicsObjFromIndex(0).DrawingType);
            Assert.Equal(GraphicsType.TextBlock, cover.GetBackCoverGraphics().GetGraphicsObjFromIndex(0).DrawingType);
        }

        [Fact]
        public void CoverGroupReportsEmptinessAndClearsAllGraphics()
        {
            IDocument document = m_package.CreateDocument(AppType.BookletApp);
            IPdf pdf = document.CraetePdfInfo().CreatePdf("cover", PathOf("c.pdf", "%PDF cover"), PathOf("c.png", "thumb"));
            ICoverGroup cover = document.CreateCoverGroup();
            // A new cover group reports both covers empty.
            Assert.True(cover.IsFrontCoverGraphicsEmpty && cover.IsBackCoverGraphicsEmpty);
            // A variable form object aimed at Cover2 makes the back cover non-empty, while the
            // front stays empty.
            cover.GetVariableForm().DrawGraphicsObj(GraphicsType.Rectangle).TargetRegion = RegionType.Cover2;
            Assert.True(cover.IsFrontCoverGraphicsEmpty);
            Assert.False(cover.IsBackCoverGraphicsEmpty);
            // A PDF reference on the front cover counts as content for IsFrontCoverGraphicsEmpty.
            cover.GetFrontCoverReference().AddPdfRef(pdf, 1, 0);
            Assert.False(cover.IsFrontCoverGraphicsEmpty);
            ((IImageBlock)cover.GetBackCoverGraphics().DrawGraphicsObj(GraphicsType.ImageBlock)).SetImageData(PathOf("b.png", "back"));

            cover = SaveAndReload().GetCoverGroup();
            // After reload, the front reference still resolves to the PDF entry, shown by its
            // name.
            Assert.Equal("cover", cover.GetFrontCoverReference().GetPdfRef(0).Ref.Name);
            // After ClearAllGraphicsData, both covers must read empty and the back cover graphics
            // must hold no objects, including the image block.
            cover.ClearAllGraphicsData();
            Assert.True(cover.IsFrontCoverGraphicsEmpty && cover.IsBackCoverGraphicsEmpty);
            Assert.Equal(0, cover.GetBackCoverGraphics().GraphicsObjCount);
        }

        [Fact]
        public void PdfEntriesStoreTheirDataAndAreFoundAndDeleted()
        {
            IPdfInfo info = m_package.CreateDocument(AppType.BookletApp).CraetePdfInfo();
            IPdf first = info.CreatePdf("first", PathOf("1.pdf", "%PDF one"), PathOf("1.png", "thumb one"));
            first.Title = "One";
            first.PageCount = 4;
            info.CreatePdf("second", PathOf("2.pdf", "%PDF two"), PathOf("2.png", "thumb two"));
            // PDF names must be unique and non-empty; a duplicate name and an empty name both
            // throw ArgumentException.
            Assert.Throws<ArgumentException>(() => info.CreatePdf("first", PathOf("1.pdf"), PathOf("1.png")));
            Assert.Throws<ArgumentException>(() => info.CreatePdf("", PathOf("1.pdf"), PathOf("1.png")));
            // HashValue must equal the lowercase hex MD5 of the PDF file's bytes, as Md5Of
            // computes it.
            Assert.Equal(Md5Of(PathOf("1.pdf")), first.HashValue);

            info = SaveAndReload().GetPdfInfo();
            IPdf read = info.GetPdf("first");
            Assert.Equal("One", read.Title);
            Assert.Equal(4, read.PageCount);
            Assert.Equal("second", info.GetPdfFromIndex(1).Name);
            // GetPdfFromHashValue finds an entry by that hash after reload.
            Assert.Equal("first", info.GetPdfFromHashValue(read.HashValue).Name);
            read.GetPdfData(PathOf("out.pdf"));
            read.GetThumbnail(PathOf("out.png"));
            Assert.Equal("%PDF one", File.ReadAllText(PathOf("out.pdf")));
            Assert.Equal("thumb one", File.ReadAllText(PathOf("out.png")));
            info.DeletePdf("first");
            Assert.Equal(1, info.PdfCount);
            // After deletion the hash lookup returns null, while the name lookup throws
            // ArgumentException.
            Assert.Null(info.GetPdfFromHashValue(read.HashValue));
            Assert.Throws<ArgumentException>(() => info.GetPdf("first"));

            IPdf second = info.GetPdf("second");
            // Replacing the PDF data updates HashValue, and the hash lookup then finds the entry
            // under the new hash.
            second.SetPdfData(PathOf("3.pdf", "%PDF three"));
            Assert.Equal(Md5Of(PathOf("3.pdf")), second.HashValue);
            Assert.Equal("second", info.GetPdfFromHashValue(Md5Of(PathOf("3.pdf"))).Name);
        }

        private static string Md5Of(string path)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // BitConverter yields upper-case pairs with dashes, such as "0A-FF". Removing the
                // dashes and lowering the case gives "0aff", the form HashValue is compared in.
                return BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(path))).Replace("-", "").ToLower();
            }
        }

        [Fact]
        public void PdfReferencesOnPagesResolveThroughThePdfInformation()
        {
            IDocument document = m_package.CreateDocument(AppType.BookletApp);
            IPdf pdf = document.CraetePdfInfo().CreatePdf("body", PathOf("b.pdf", "%PDF body"), PathOf("b.png", "thumb"));
            // GetReference is reached through IPage, so the page from NewPage is cast.
            IReference reference = ((IPage)NewPage(document)).GetReference();
            reference.AddPdfRef(pdf, 1, 0);
            // After reload the 2 and 90 read back as PageNum and PageAngle.
            IPdfRef pdfRef = reference.AddPdfRef(pdf, 2, 90);
            pdfRef.TargetRegion = RegionType.Contents;
            pdfRef.VerticalAlign = VAlignType.Top;
            pdfRef.HorizontalAlign = HAlignType.Left;
            pdfRef.EnlargeScaling = ScalingType.Center;
            pdfRef.ReduceScaling = ScalingType.Center;
            reference.AddPdfRef(pdf, 3, 0);
            // Deleting index 0 shifts pdfRef, the second reference, to index 0 and leaves two
            // references.
            reference.DeletePdfRef(0);
            Assert.Equal(0, reference.IndexOfPdfRef(pdfRef));

            document = SaveAndReload();
            reference = ((IPage)document.GetContents().GetPageGroup(0).GetPageFromIndex(0)).GetReference();
            Assert.Equal(2, reference.PdfRefCount);
            pdfRef = reference.GetPdfRef(0);
            // Ref resolves to the PDF entry after reload, shown by its name.
            Assert.Equal("body", pdfRef.Ref.Name);
            Assert.Equal(2, pdfRef.PageNum);
            Assert.Equal(90, pdfRef.PageAngle);
            Assert.Equal(VAlignType.Top, pdfRef.VerticalAlign);
            Assert.Equal(HAlignType.Left, pdfRef.HorizontalAlign);
            Assert.Equal(ScalingType.Center, pdfRef.EnlargeScaling);
            Assert.Equal(ScalingType.Center, pdfRef.ReduceScaling);
            // DeleteAllPdfRef removes every reference at once.
            reference.DeleteAllPdfRef();
            Assert.Equal(0, reference.PdfRefCount);
        }

        [Fact]
        public void ReplacingAPartRemovesItsChildrenAndRetiresItsWrappers()
        {
            // The parts are created once here and then created again, which replaces each of them.
            IDocument document = m_package.CreateDocument(AppType.BookletApp);
            IPdfInfo oldInfo = document.CraetePdfInfo();
            oldInfo.CreatePdf("old", PathOf("o.pdf", "%PDF old"), PathOf("o.png", "thumb"));
            IContents oldContents = document.CreateContents();
            ICoverGroup oldCover = document.CreateCoverGroup();

            IPdfInfo info = document.CraetePdfInfo();
            document.CreateContents();
            document.CreateCoverGroup();
            // Wrappers of replaced parts throw RPInvalidInstanseException on any use.
            Assert.Throws<RPInvalidInstanseException>(() => oldInfo.PdfCount);
            Assert.Throws<RPInvalidInstanseException>(() => oldContents.PageGroupCount);
            Assert.Throws<RPInvalidInstanseException>(() => oldCover.IsFrontCoverGraphicsEmpty);
            // The new PDF info starts empty even though the old one held an entry.
            Assert.Equal(0, info.PdfCount);

            document = SaveAndReload();
            // The replaced entry is not written on save either.
            Assert.Equal(0, document.GetPdfInfo().PdfCount);

            // This round stores data in the package: one PDF and two images, the second image
            // reading i.png again.
            document.GetPdfInfo().CreatePdf("saved", PathOf("s.pdf", "%PDF saved"), PathOf("s.png", "thumb"));
            ((IImageBlock)NewPageGraphics(document).DrawGraphicsObj(GraphicsType.ImageBlock)).SetImageData(PathOf("i.png", "image"));
            ((IImageBlock)document.GetCoverGroup().GetBackCoverGraphics().DrawGraphicsObj(GraphicsType.ImageBlock)).SetImageData(PathOf("i.png"));
            document = SaveAndReload();
            // Replacing all three parts after reload must drop their stored data, leaving no
            // resources/ entry in the saved file.
            document.CraetePdfInfo();
            document.CreateContents();
            document.CreateCoverGroup();
            m_package.Save(PathOf("reload.rp"));
            m_package.Dispose();
            using (var zip = System.IO.Compression.ZipFile.OpenRead(PathOf("reload.rp")))
            {
                Assert.Equal(0, zip.Entries.Count(entry => entry.FullName.StartsWith("resources/")));
            }
        }
    }
}
