using System.Runtime.InteropServices;

namespace Galsavo.Packaging
{
    /// <summary>
    /// アプリケーションの種類
    /// </summary>
    [GuidAttribute("C4D56ED8-08D8-404F-8784-DC47F57482BA")]
    [ComVisible(true)]
    public enum AppType
    {
        /// <summary> ブックレットアプリ </summary>
        BookletApp = 0,
        /// <summary> 封筒アプリ </summary>
        EnvelopeApp
    }
}
