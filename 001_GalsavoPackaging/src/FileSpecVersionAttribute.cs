/*
 * Assembly-level attribute that records a file specification version as a plain string.
 */
using System;

namespace Galsavo.Packaging
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class FileSpecVersionAttribute : Attribute
    {
        public String Version { get; set; }
        public FileSpecVersionAttribute(String version)
        {
            Version = version;
        }
    }
}
