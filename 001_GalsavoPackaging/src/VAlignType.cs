using System.Runtime.InteropServices;

namespace Galsavo.Packaging
{
    /// <summary>
    /// 垂直方向の位置
    /// </summary>
    [GuidAttribute("D32D4C57-66BA-45D1-8416-37C8C07C845E")]
    [ComVisible(true)]
    public enum VAlignType
    {
        /// <summary> 上 </summary>
        Top,
        /// <summary> 中央 </summary>
        Center,
        /// <summary> 下 </summary>
        Bottom
    }

}
