/*
 * Ellipse drawing element; it adds nothing to the members of XmlBoundsBase.
 */
using System.Xml.Serialization;

namespace Galsavo.Packaging.Graphics
{
    public class XmlEllipse : XmlBoundsBase
    {
    }
}
