using System.Runtime.InteropServices;
using Galsavo.Packaging.Graphics;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// Pageの基本基底Class
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("D24D9224-D3A2-4C37-8946-9B8A6E0FC143")]
    public interface IPageBase
    {
        /// <summary>Page種別</summary>
        PageType PageType { get; }
        /// <summary>ページのユニークID取得</summary>
        uint Identifier { get; }
        /// <summary>ペーパーのトレイ</summary>
        InputTrayType InputTray { get; set; }
        /// <summary> GraphicsHostの取得 </summary>
        IGraphicsHost GetGraphics();
    }
}
