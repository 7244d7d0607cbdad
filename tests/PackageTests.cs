/*
 * Tests the package object itself: creating, saving, loading and reloading files, error reporting,
 * thumbnails, document properties, page groups and pages. xUnit makes a new PackageTests instance
 * per test, so each test gets its own temp folder and an unopened GalsavoPackage in m_package, and
 * Dispose releases both. PathOf builds paths in that folder and can write input files.
 * SaveAndReload swaps m_package for a new package loaded from reload.rp, so wrappers taken before
 * the call belong to a disposed package.
 */
using System;
using System.IO;
using Galsavo.Packaging;
using Galsavo.Packaging.Contents;
using Galsavo.Packaging.Cover;
using Galsavo.Packaging.Document;
using Galsavo.Packaging.Graphics;
using Galsavo.Packaging.Pdf;
using Xunit;

// The library shares one temp folder per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galsavo.Tests
{
    public partial class PackageTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's files apart.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "galsavo-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Nothing is open yet; tests call CreateDocument or Load first.
        /// </summary>
        private GalsavoPackage m_package = new GalsavoPackage();

        public PackageTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            m_package.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// With content, PathOf writes an input file; without it, PathOf only names an output file
        /// or a file already written.
        /// </summary>
        private string PathOf(string name, string content = null)
        {
            string path = Path.Combine(m_dir, name);
            if (content != null)
            {
                File.WriteAllText(path, content);
            }
            return path;
        }

        /// <summary>Saves the open package and opens the file again in a new package.</summary>
        private IDocument SaveAndReload()
        {
            // The path is always the same file, so tests that inspect the saved package open
            // reload.rp afterwards.
            string path = PathOf("reload.rp");
            m_package.Save(path);
            // Disposing the old package invalidates every wrapper taken from it; callers must use
            // the returned document.
            m_package.Dispose();
            m_package = new GalsavoPackage();
            m_package.Load(path);
            return m_package.GetDocument();
        }

        [Fact]
        public void CreateAndSaveWritesTheSupportedFileSpecVersion()
        {
            // An envelope document is used so that TargetApp shows the application type survives
            // reload.
            m_package.CreateDocument(AppType.EnvelopeApp);
            string path = PathOf("new.rp");
            m_package.Save(path);

            Assert.True(File.Exists(path));
            // A successful save clears IsModified and makes the saved path the PackagePath.
            Assert.False(m_package.IsModified);
            Assert.Equal(path, m_package.PackagePath);
            // The version reported by the package must match FileSpecVer in the reloaded document.
            Assert.Equal("1.0", m_package.SuportFileSpecVer);
            IDocument document = SaveAndReload();
            Assert.Equal(AppType.EnvelopeApp, document.TargetApp);
            Assert.Equal("1.0", document.FileSpecVer);
        }

        [Fact]
        public void LoadReadsTheDocumentAndReloadsAndSavesOverTheOpenFile()
        {
            m_package.CreateDocument(AppType.BookletApp).GetCoreProperties().Title = "first";
            string path = PathOf("open.rp");
            m_package.Save(path);

            // Load is called while that same file is open, and Save then writes over it.
            m_package.Load(path);
            m_package.GetDocument().GetCoreProperties().Title = "second";
            m_package.Save(path);
            m_package.Load(path);

            // The second load sees the title written by the second save.
            Assert.Equal("second", m_package.GetDocument().GetCoreProperties().Title);
        }

        [Fact]
        public void OpeningAndSavingReportTheirErrors()
        {
            // GetDocument before any create or load throws RPNotOpenedException.
            Assert.Throws<RPNotOpenedException>(() => m_package.GetDocument());
            Assert.Throws<RPFileNotFoundException>(() => m_package.Load(PathOf("missing.rp")));
            // A file that is not a package raises FileFormatException, and neither failed load
            // leaves a package open.
            Assert.Throws<FileFormatException>(() => m_package.Load(PathOf("plain.txt", "not a package")));
            Assert.False(m_package.IsPackageOpened);

            m_package.CreateDocument(AppType.BookletApp);
            // A missing folder is reported as RPDirectoryNotFoundException.
            Assert.Throws<RPDirectoryNotFoundException>(() => m_package.Save(Path.Combine(m_dir, "no-such-folder", "x.rp")));
            // /dev/full opens but fails on write with no space left, so any exception type is
            // accepted.
            Assert.ThrowsAny<Exception>(() => m_package.Save("/dev/full"));
            // After both failed saves the document still counts as modified.
            Assert.True(m_package.IsModified);
        }

        [Fact]
        public void AFailedSaveOrLoadLeavesTheOpenFileAsItWas()
        {
            m_package.CreateDocument(AppType.BookletApp).GetCoreProperties().Title = "saved";
            // A save, reload and change leave the package open on reload.rp with unsaved changes.
            SaveAndReload().GetCoreProperties().Title = "changed";
            string path = PathOf("reload.rp");

            // Saving to a folder path fails, and PackagePath and IsModified must be unchanged.
            Assert.ThrowsAny<Exception>(() => m_package.Save(m_dir));
            Assert.Equal(path, m_package.PackagePath);
            Assert.True(m_package.IsModified);
            m_package.Dispose();

            byte[] saved = File.ReadAllBytes(path);
            // document.rd inside the saved file is overwritten with text that is not a document,
            // while the original bytes are kept for restoring.
            using (var zip = System.IO.Compression.ZipFile.Open(path, System.IO.Compression.ZipArchiveMode.Update))
            using (StreamWriter writer = new StreamWriter(zip.GetEntry("document.rd").Open()))
            {
                writer.Write("not a document");
            }
            m_package = new GalsavoPackage();
            // Assert.Throws requires the exact type Exception, not a subclass of it.
            Assert.Throws<Exception>(() => m_package.Load(path));
            // Loading again after restoring the bytes shows the failed load left the file
            // readable, with the saved title.
            File.WriteAllBytes(path, saved);
            m_package.Load(path);
            Assert.Equal("saved", m_package.GetDocument().GetCoreProperties().Title);
        }

        [Fact]
        public void ThumbnailRoundTripsAndIsMissingOnANewPackage()
        {
            m_package.CreateDocument(AppType.BookletApp);
            // A new package has no thumbnail, so GetThumbnail throws ApplicationException.
            Assert.Throws<ApplicationException>(() => m_package.GetThumbnail(PathOf("none.png")));

            m_package.SetThumbnail(PathOf("thumb.png", "first"));
            // The second SetThumbnail call replaces the first, so only "picture" is read back.
            m_package.SetThumbnail(PathOf("thumb.png", "picture"));
            SaveAndReload();
            m_package.GetThumbnail(PathOf("out.png"));

            Assert.Equal("picture", File.ReadAllText(PathOf("out.png")));
        }

        [Fact]
        public void DocumentPropertiesSurviveSaveAndLoad()
        {
            IDocument document = m_package.CreateDocument(AppType.BookletApp);
            // Saving first clears IsModified, so the assert below shows that one property change
            // sets it again.
            m_package.Save(PathOf("props.rp"));
            ICoreProperties core = document.GetCoreProperties();
            core.Title = "Title";
            Assert.True(m_package.IsModified);
            core.Subject = "Subject";
            core.Creator = "Creator";
            core.Created = new DateTime(2020, 1, 2, 3, 4, 5);
            core.Modified = new DateTime(2021, 6, 7, 8, 9, 10);
            core.LastModifiedBy = "Editor";
            core.Language = "ja-JP";
            core.Version = "3";
            IDocProperties doc = document.GetDocProperties();
            // Size, width and height are stored separately; B5 keeps the 200 height given here, as
            // checked after reload.
            doc.CoverSize = new PaperSize { Size = PaperType.B5, PaperWidth = 100, PaperHeight = 200 };
            doc.ContentsSize = new PaperSize { Size = PaperType.User, PaperWidth = 300, PaperHeight = 400 };
            doc.DefaultCoverTray = InputTrayType.CoverFeeder;
            doc.DefaultContentsTray = InputTrayType.Tray2;
            doc.IsDuplex = true;
            IBookletProperties booklet = document.GetBookretProperties();
            booklet.SpineLength = 12.5;
            booklet.BindingPosition = BindingType.Right;
            booklet.Margin = new Margin { IsEnable = true, MarginType = MarginType.Outer };

            document = SaveAndReload();

            core = document.GetCoreProperties();
            Assert.Equal(new[] { "Title", "Subject", "Creator", "Editor", "ja-JP", "3" },
                new[] { core.Title, core.Subject, core.Creator, core.LastModifiedBy, core.Language, core.Version });
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), core.Created);
            Assert.Equal(new DateTime(2021, 6, 7, 8, 9, 10), core.Modified);
            doc = document.GetDocProperties();
            Assert.Equal(PaperType.B5, doc.CoverSize.Size);
            Assert.Equal(200, doc.CoverSize.PaperHeight);
            Assert.Equal(300, doc.ContentsSize.PaperWidth);
            Assert.Equal(InputTrayType.CoverFeeder, doc.DefaultCoverTray);
            Assert.Equal(InputTrayType.Tray2, doc.DefaultContentsTray);
            Assert.True(doc.IsDuplex);
            booklet = document.GetBookretProperties();
            Assert.Equal(12.5, booklet.SpineLength);
            Assert.Equal(BindingType.Right, booklet.BindingPosition);
            Assert.Equal(MarginType.Outer, booklet.Margin.MarginType);
            Assert.True(booklet.Margin.IsEnable);
            // Envelope properties exist even in a booklet document.
            Assert.NotNull(document.GetEnvelopeProperties());
        }

        [Fact]
        public void PageGroupsAreAddedMovedAndDeleted()
        {
            IContents contents = m_package.CreateDocument(AppType.BookletApp).CreateContents();
            IPageGroup first = contents.AddPageGroup();
            IPageGroup second = contents.AddPageGroup();
            second.AddPage(PageType.Page);
            contents.AddPageGroup();

            // Trace with groups [A, B, C], B holding one page: 1→0 gives [B, A, C], 0→1 gives [A,
            // B, C], 1→0 gives [B, A, C], and deleting index 2 leaves [B, A].
            contents.MovePageGroup(1, 0);
            Assert.Equal(0, contents.IndexOfPageGroup(second));
            Assert.Equal(1, contents.IndexOfPageGroup(first));
            contents.MovePageGroup(0, 1);
            Assert.Equal(1, contents.IndexOfPageGroup(second));
            contents.MovePageGroup(1, 0);
            contents.DeletePageGroup(2);

            contents = SaveAndReload().GetContents();
            Assert.Equal(2, contents.PageGroupCount);
            // After reload the first group is B with its one page, and the second is A, still
            // empty.
            Assert.Equal(1, contents.GetPageGroup(0).PageCount);
            Assert.Equal(0, contents.GetPageGroup(1).PageCount);
        }

        [Fact]
        public void OutputPageCountPadsBlankSidesInDuplex()
        {
            IContents contents = m_package.CreateDocument(AppType.BookletApp).CreateContents();
            IPageGroup group = contents.AddPageGroup();
            // Group one holds three ordinary pages and a title page; group two holds one page.
            foreach (PageType type in new[] { PageType.Page, PageType.Page, PageType.Page, PageType.TitlePage })
            {
                group.AddPage(type);
            }
            contents.AddPageGroup().AddPage(PageType.Page);

            // Single-sided output counts the five pages as they are, while duplex output counts
            // three more sides.
            Assert.Equal(8, contents.GetOutputPageCount(true));
            Assert.Equal(5, contents.GetOutputPageCount(false));
        }

        [Fact]
        public void PagesAreAddedCopiedMovedAndDeleted()
        {
            IDocument document = m_package.CreateDocument(AppType.BookletApp);
            document.GetDocProperties().DefaultContentsTray = InputTrayType.Tray3;
            IPageGroup group = document.CreateContents().AddPageGroup();
            IPageBase page = group.AddPage(PageType.Page);
            IPageBase title = group.AddPage(PageType.TitlePage);
            // A new page takes its tray from DefaultContentsTray.
            Assert.Equal(InputTrayType.Tray3, page.InputTray);
            ((IPage)page).Nup = NupType.N4;
            ((IPage)page).NupOrientation = NupOrientationType.RightToBottom;
            page.GetGraphics().DrawGraphicsObj(GraphicsType.Rectangle);

            // Trace: [page, title] plus the copy gives [page, title, copy]; 2→0 gives [copy, page,
            // title]; 0→2 gives [page, title, copy]; deleting title leaves [page, copy].
            IPageBase copy = group.CopyPage(page);
            Assert.NotEqual(page.Identifier, copy.Identifier);
            group.MovePage(2, 0);
            Assert.Equal(0, group.IndexOfPage(copy.Identifier));
            group.MovePage(0, 2);
            Assert.Equal(2, group.IndexOfPage(copy.Identifier));
            group.DeletePage(title.Identifier);

            group = SaveAndReload().GetContents().GetPageGroup(0);
            Assert.Equal(2, group.PageCount);
            IPage read = (IPage)group.GetPageFromIndex(0);
            Assert.Equal(NupType.N4, read.Nup);
            Assert.Equal(NupOrientationType.RightToBottom, read.NupOrientation);
            // The first page after reload still holds its one rectangle.
            Assert.Equal(1, ((IPageBase)read).GetGraphics().GraphicsObjCount);
            // Page identifiers survive save and load, so the original identifier still finds its
            // page.
            Assert.Equal(PageType.Page, group.GetPage(page.Identifier).PageType);
        }
    }
}
