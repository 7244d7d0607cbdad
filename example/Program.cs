/*
 * Creates a booklet document with a title, a creator and one text block on one page, and saves it
 * to the path given on the command line. It then opens that file in a second package and prints
 * the title and the text block's text and font as read back.
 */
using System;
using Galsavo.Packaging;
using Galsavo.Packaging.Contents;
using Galsavo.Packaging.Graphics;

// A host's part: create a booklet document, save it, open it again and print what was read back.
class Program
{
    static int Main(string[] args)
    {
        // Exactly one argument, the output file, is accepted; anything else prints the usage line.
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: mono Example.exe OUTPUT.rp");
            // Exit code 2 marks a usage error; 0 is returned after the round trip.
            return 2;
        }
        string path = System.IO.Path.GetFullPath(args[0]);

        using (GalsavoPackage package = new GalsavoPackage())
        {
            var document = package.CreateDocument(AppType.BookletApp);
            var core = document.GetCoreProperties();
            core.Title = "Spring concert";
            core.Creator = "Example";
            // Contents, then a page group, then a page must be created in that order before
            // anything can be drawn on the page.
            IPageBase page = document.CreateContents().AddPageGroup().AddPage(PageType.Page);
            ITextBlock text = (ITextBlock)page.GetGraphics().DrawGraphicsObj(GraphicsType.TextBlock);
            text.Text = "Programme";
            text.FontStyle = new FontStyle { FontFamily = "Serif", FontSize = 24, FontColor = new Color(0xFF, 0x10, 0x20, 0x30, false) };
            package.Save(path);
        }

        // This fresh package sees only what Save wrote to path.
        using (GalsavoPackage package = new GalsavoPackage())
        {
            package.Load(path);
            var document = package.GetDocument();
            Console.WriteLine("Title: " + document.GetCoreProperties().Title);
            IPageBase page = document.GetContents().GetPageGroup(0).GetPageFromIndex(0);
            ITextBlock text = (ITextBlock)page.GetGraphics().GetGraphicsObjFromIndex(0);
            Console.WriteLine("Text block: " + text.Text + " (" + text.FontStyle.FontFamily + ", " + text.FontStyle.FontSize + ", " + text.FontStyle._FontColor + ")");
        }
        return 0;
    }
}
