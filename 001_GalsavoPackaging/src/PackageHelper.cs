/*
 * Static lookup tables that keep the package's naming scheme in one place. A relationship type
 * maps to its folder, its part URI and its relationship-type string; a content type maps to a MIME
 * string and a file extension, and a reverse map goes from extension to MIME string.
 * ImpICoverGroup, for example, uses the relationship-type string to find relationships by type.
 * The tables agree with each other: for every ContentType value, the MIME string of its extension
 * equals the MIME string of the content type itself.
 */
using System;
using System.Xml.Serialization;

namespace Galsavo.Packaging
{
    internal class PackageHelper
    {

        /// <summary>
        /// Pdf, Pdfthumb and Image share /resources/ with PackThumbnail, so part names in that
        /// folder must differ across those kinds, because package part URIs must be unique.
        /// </summary>
        public static string GetPartDir(RelationshipType type)
        {
            string partDir = "";
            switch (type)
            {
                case RelationshipType.Document:
                    partDir = "/";
                    break;
                case RelationshipType.PackThumbnail:
                    partDir = "/resources/";
                    break;
                case RelationshipType.Contents:
                    partDir = "/contents/";
                    break;
                case RelationshipType.CoverGroup:
                    partDir = "/cover/";
                    break;
                case RelationshipType.PdfInfo:
                    partDir = "/pdf/";
                    break;
                case RelationshipType.Pdf:
                    partDir = "/resources/";
                    break;
                case RelationshipType.Pdfthumb:
                    partDir = "/resources/";
                    break;
                case RelationshipType.Image:
                    partDir = "/resources/";
                    break;
                default:
                    // A type with no case falls back to the package root, the same folder as
                    // Document.
                    partDir = "/";
                    break;
            }
            return partDir;
        }


        /// <summary>
        /// Builds the same folder as GetPartDir followed directly by partName, adding no separator
        /// and not checking partName. Example: CoverGroup with "a.cg" gives /cover/a.cg, and Image
        /// with "p.png" gives /resources/p.png.
        /// </summary>
        public static Uri GetPartUri(RelationshipType type, string partName)
        {
            string innerPath = "";
            switch (type)
            {
                case RelationshipType.Document:
                    innerPath = "/" + partName;
                    break;
                case RelationshipType.PackThumbnail:
                    innerPath = "/resources/" + partName;
                    break;
                case RelationshipType.Contents:
                    innerPath = "/contents/" + partName;
                    break;
                case RelationshipType.CoverGroup:
                    innerPath = "/cover/" + partName;
                    break;
                case RelationshipType.PdfInfo:
                    innerPath = "/pdf/" + partName;
                    break;
                case RelationshipType.Pdf:
                    innerPath = "/resources/" + partName;
                    break;
                case RelationshipType.Pdfthumb:
                    innerPath = "/resources/" + partName;
                    break;
                case RelationshipType.Image:
                    innerPath = "/resources/" + partName;
                    break;
                default:
                    innerPath = "/" + partName;
                    break;
            }
            // The URI is relative and begins with a slash, the form in which package parts are
            // addressed.
            return new Uri(innerPath, UriKind.Relative);
        }

        /// <summary>
        /// Gives the short string used as the relationship type when relationships are looked up by
        /// type, as ClearAllGraphicsData does with "bin-image".
        /// </summary>
        public static string GetRelationshipTypeString(RelationshipType type)
        {

            string retInnerType = "";

            switch (type)
            {
                case RelationshipType.Document:
                    retInnerType = "xml-document";
                    break;
                case RelationshipType.PackThumbnail:
                    retInnerType = "bin-packthumb";
                    break;
                case RelationshipType.Contents:
                    retInnerType = "xml-contents";
                    break;
                case RelationshipType.CoverGroup:
                    retInnerType = "xml-covergroup";
                    break;
                case RelationshipType.PdfInfo:
                    retInnerType = "xml-pdfinfo";
                    break;
                case RelationshipType.Pdf:
                    retInnerType = "bin-pdf";
                    break;
                case RelationshipType.Pdfthumb:
                    retInnerType = "bin-pdfthumb";
                    break;
                case RelationshipType.Image:
                    retInnerType = "bin-image";
                    break;
            }

            // There is no default case, so a type with no case returns the initial empty string
            // rather than a fallback.
            return retInnerType;
        }

        /// <summary>
        /// Maps each content type to its MIME string; any type with no case becomes
        /// application/octet-stream.
        /// </summary>
        public static string GetContentTypeString(ContentType contentType)
        {
            string retContentType = null;
            switch (contentType)
            {
                case ContentType.Document:
                    retContentType = "application/galsavo.commonformats-package.document+xml";
                    break;
                case ContentType.Contents:
                    retContentType = "application/galsavo.commonformats-package.contents+xml";
                    break;
                case ContentType.CoverGroup:
                    retContentType = "application/galsavo.commonformats-package.covergroup+xml";
                    break;
                case ContentType.PdfInfo:
                    // This must match the ".pi" and ".ev" branch of GetContentTypeStringFromExt.
                    retContentType = "application/galsavo.commonformats-package.envelope+xml";
                    break;
                case ContentType.Pdf:
                    retContentType = "application/pdf";
                    break;
                case ContentType.Bmp:
                    retContentType = "image/bmp";
                    break;
                case ContentType.Jpg:
                    // Jpg and Jpeg stay distinct: Jpg gives image/jpg and Jpeg gives image/jpeg,
                    // and the extension maps below keep the same split.
                    retContentType = "image/jpg";
                    break;
                case ContentType.Jpeg:
                    retContentType = "image/jpeg";
                    break;
                case ContentType.Png:
                    retContentType = "image/png";
                    break;
                case ContentType.Gif:
                    retContentType = "image/gif";
                    break;
                case ContentType.Tiff:
                    retContentType = "image/tiff";
                    break;
                default:
                    retContentType = "application/octet-stream";
                    break;
            }

            return retContentType;
        }

        /// <summary>
        /// Reverse of GetContentTypeExtension. The extension must include its leading dot, so "pdf"
        /// without the dot falls through to application/octet-stream.
        /// </summary>
        public static string GetContentTypeStringFromExt(string ext)
        {
            if (ext == null)
            {
                // Null gives null, the only input that yields no MIME string.
                return null;
            }

            // The comparison ignores case, so ".PDF" and ".pdf" both give application/pdf. The
            // case mapping is the invariant one, so ".GIF" gives image/gif in any culture.
            string innerString = ext.ToLowerInvariant();

            // ".pi", which GetContentTypeExtension gives for PdfInfo, and ".ev" both give the
            // PdfInfo MIME type.
            if (innerString.Equals(".rd"))
            {
                // The package's own XML kinds are recognised by their short extensions, the same
                // ones GetContentTypeExtension gives for Document, Contents and CoverGroup.
                return "application/galsavo.commonformats-package.document+xml";
            }
            else if (innerString.Equals(".rc"))
            {
                return "application/galsavo.commonformats-package.contents+xml";
            }
            else if (innerString.Equals(".cg"))
            {
                return "application/galsavo.commonformats-package.covergroup+xml";
            }
            else if (innerString.Equals(".pi") || innerString.Equals(".ev"))
            {
                return "application/galsavo.commonformats-package.envelope+xml";
            }
            else if (innerString.Equals(".pdf"))
            {
                return "application/pdf";
            }
            else if (innerString.Equals(".bmp"))
            {
                return "image/bmp";
            }
            else if (innerString.Equals(".jpg"))
            {
                // Only the spellings listed match after lowercasing; ".tif", for example, is not
                // listed and ends up as application/octet-stream.
                return "image/jpg";
            }
            else if (innerString.Equals(".jpeg"))
            {
                return "image/jpeg";
            }
            else if (innerString.Equals(".png"))
            {
                return "image/png";
            }
            else if (innerString.Equals(".gif"))
            {
                return "image/gif";
            }
            else if (innerString.Equals(".tiff"))
            {
                return "image/tiff";
            }
            else
            {
                // This fallback matches the default of GetContentTypeString. The empty extension
                // that GetContentTypeExtension returns for types with no case also lands here, so
                // the round trip still agrees.
                return "application/octet-stream";
            }
        }

        /// <summary>
        /// Gives the extension with its leading dot, in the form GetContentTypeStringFromExt
        /// expects. Example: Jpeg gives ".jpeg", which maps back to image/jpeg.
        /// </summary>
        public static string GetContentTypeExtension(ContentType contentType)
        {

            string retContentType = "";

            switch (contentType)
            {
                case ContentType.Document:
                    retContentType = ".rd";
                    break;
                case ContentType.Contents:
                    retContentType = ".rc";
                    break;
                case ContentType.CoverGroup:
                    retContentType = ".cg";
                    break;
                case ContentType.PdfInfo:
                    // PdfInfo gets ".pi"; ".ev" is accepted only in the reverse direction, and no
                    // ContentType produces it.
                    retContentType = ".pi";
                    break;
                case ContentType.Pdf:
                    retContentType = ".pdf";
                    break;
                case ContentType.Bmp:
                    retContentType = ".bmp";
                    break;
                case ContentType.Jpg:
                    retContentType = ".jpg";
                    break;
                case ContentType.Jpeg:
                    retContentType = ".jpeg";
                    break;
                case ContentType.Png:
                    retContentType = ".png";
                    break;
                case ContentType.Gif:
                    retContentType = ".gif";
                    break;
                case ContentType.Tiff:
                    retContentType = ".tiff";
                    break;
                default:
                    // Types with no case get an empty extension, so a part name built from it has
                    // no suffix.
                    retContentType = "";
                    break;
            }

            return retContentType;


        }

    }

}
