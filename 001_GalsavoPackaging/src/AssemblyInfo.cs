using System.Reflection;
using Galsavo.Packaging;

[assembly: AssemblyVersionAttribute("1.0.0.0")]
[assembly: FileSpecVersion("1.0")]
