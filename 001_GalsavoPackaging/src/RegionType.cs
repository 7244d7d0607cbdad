using System.Runtime.InteropServices;

namespace Galsavo.Packaging
{
    /// <summary>
    /// 領域分類種類
    /// </summary>
    [GuidAttribute("B266E4CB-AF7E-4117-A63A-9BFC91C433DB")]
    [ComVisible(true)]
    public enum RegionType
    {
        /// <summary> コンテンツ </summary>
        Contents,
        /// <summary> 表紙1 </summary>
        Cover1,
        /// <summary> 表紙2 </summary>
        Cover2,
        /// <summary> 表紙3 </summary>
        Cover3,
        /// <summary> 表紙4 </summary>
        Cover4,
        /// <summary> 表紙背 </summary>
        CoverSpine,
        /// <summary> 表紙表 </summary>
        CoverFront,
        /// <summary> 表紙裏 </summary>
        CoverBack,
        /// <summary> 封筒表 </summary>
        EnvFront,
        /// <summary> 封筒裏 </summary>
        EnvBack
    }
}
