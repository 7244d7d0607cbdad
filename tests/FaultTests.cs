/*
 * Checks cases where the package must behave exactly: the default XML namespace of two saved
 * entries, brush copying, PDF reference placement on copied pages, and invalidation of part
 * wrappers after dispose. ReadEntry reads an entry's raw text from a saved package, bypassing the
 * library.
 */
using System.IO;
using System.IO.Compression;
using Galsavo.Packaging;
using Galsavo.Packaging.Contents;
using Galsavo.Packaging.Document;
using Galsavo.Packaging.Graphics;
using Galsavo.Packaging.Pdf;
using Xunit;

namespace Galsavo.Tests
{
    public partial class PackageTests
    {
        private static string ReadEntry(string package, string entry)
        {
            // A saved package is a zip archive, so its entries can be read with ZipFile directly.
            using (ZipArchive zip = ZipFile.OpenRead(package))
            using (StreamReader reader = new StreamReader(zip.GetEntry(entry).Open()))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void ContentsAndPdfInformationAreWrittenInTheirOwnDefaultNamespace()
        {
            IDocument document = m_package.CreateDocument(AppType.BookletApp);
            document.CreateContents().AddPageGroup();
            // No PDF is added, yet the assertion below expects pdf/pdfinfo.pi to be written.
            document.CraetePdfInfo();
            string path = PathOf("ns.rp");
            m_package.Save(path);
            m_package.Dispose();

            // The root element must declare the namespace as its default, not through a prefix.
            Assert.Contains("<Contents xmlns=\"http://schemas.galsavo.co.jp/common/2011/04/contents\">", ReadEntry(path, "contents/contents.rc"));
            // The PdfInfo tag is matched without its closing bracket, so attributes may follow the
            // namespace.
            Assert.Contains("<PdfInfo xmlns=\"http://schemas.galsavo.co.jp/common/2011/04/pdfinfo\"", ReadEntry(path, "pdf/pdfinfo.pi"));
        }

        [Fact]
        public void CopyBrushMakesANewBrushWithTheSameColour()
        {
            IGraphicsHost host = NewPageGraphics(m_package.CreateDocument(AppType.BookletApp));
            IBoundsBase rectangle = (IBoundsBase)host.DrawGraphicsObj(GraphicsType.Rectangle);
            ISolidBrush fill = (ISolidBrush)host.CreateBrush(BrushType.SolidBrush);
            fill.Color = Red;
            rectangle.Fill = (IBrushBase)fill;
            IBoundsBase ellipse = (IBoundsBase)host.DrawGraphicsObj(GraphicsType.Ellipse);

            // CopyBrush must give the ellipse a brush of its own. Recolouring the original fill
            // afterwards must leave the copy red.
            ellipse.Fill = host.CopyBrush(rectangle.Fill);
            fill.Color = new Color(0xFF, 0, 0, 0xFF, false);

            Assert.Equal(Red, ((ISolidBrush)ellipse.Fill).Color);
        }

        [Fact]
        public void CopiedPageKeepsItsPdfReferencePlacement()
        {
            IDocument document = m_package.CreateDocument(AppType.BookletApp);
            IPdf pdf = document.CraetePdfInfo().CreatePdf("body", PathOf("b.pdf", "%PDF body"), PathOf("b.png", "thumb"));
            IPageGroup group = document.CreateContents().AddPageGroup();
            IPageBase page = group.AddPage(PageType.Page);
            IPdfRef pdfRef = ((IPage)page).GetReference().AddPdfRef(pdf, 1, 0);
            pdfRef.VerticalAlign = VAlignType.Bottom;
            pdfRef.HorizontalAlign = HAlignType.Left;
            pdfRef.EnlargeScaling = ScalingType.Center;
            pdfRef.ReduceScaling = ScalingType.Center;

            // CopyPage must carry over all four alignment and scaling settings, not only the PDF
            // reference itself.
            IPdfRef copy = ((IPage)group.CopyPage(page)).GetReference().GetPdfRef(0);

            Assert.Equal(VAlignType.Bottom, copy.VerticalAlign);
            Assert.Equal(HAlignType.Left, copy.HorizontalAlign);
            Assert.Equal(ScalingType.Center, copy.EnlargeScaling);
            Assert.Equal(ScalingType.Center, copy.ReduceScaling);
        }

        [Fact]
        public void DisposingEveryPackageInvalidatesItsParts()
        {
            // Two packages in a row are checked, so invalidation cannot depend on being the first
            // package in the process.
            for (int i = 0; i < 2; i++)
            {
                using (GalsavoPackage package = new GalsavoPackage())
                {
                    IContents contents = package.CreateDocument(AppType.BookletApp).CreateContents();
                    package.Dispose();
                    // Any use of a part wrapper after its package is disposed must throw
                    // RPInvalidInstanseException.
                    Assert.Throws<RPInvalidInstanseException>(() => contents.PageGroupCount);
                }
            }
        }
    }
}
