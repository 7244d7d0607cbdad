// Stand-in for WPF's System.IO.Packaging.PackageStore (PresentationCore), which Mono lacks:
// a registry of open packages by URI, with the two members GalsavoPackageLib calls.
using System.Collections.Generic;

namespace System.IO.Packaging
{
    public static class PackageStore
    {
        private static readonly Dictionary<Uri, Package> s_packages = new Dictionary<Uri, Package>();

        public static void AddPackage(Uri uri, Package package)
        {
            lock (s_packages)
            {
                if (s_packages.ContainsKey(uri))
                {
                    throw new InvalidOperationException("A package is already stored at this URI.");
                }
                s_packages.Add(uri, package);
            }
        }

        public static void RemovePackage(Uri uri)
        {
            lock (s_packages)
            {
                s_packages.Remove(uri);
            }
        }
    }
}
