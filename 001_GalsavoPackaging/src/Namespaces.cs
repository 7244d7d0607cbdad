/*
 * Supplies the namespace URIs that PackageXmlSerializer binds to the default prefix when it writes
 * each of the four root types.
 */
namespace Galsavo.Packaging
{
    internal class Namespaces
    {
        public static string Document { get { return "http://schemas.galsavo.co.jp/common/2011/04/document"; } }
        public static string Contents { get { return "http://schemas.galsavo.co.jp/common/2011/04/contents"; } }
        public static string CoverGroup { get { return "http://schemas.galsavo.co.jp/common/2011/04/covergroup"; } }
        public static string PdfInfo { get { return "http://schemas.galsavo.co.jp/common/2011/04/pdfinfo"; } }
    }
}
