using System.Runtime.InteropServices;

namespace Galsavo.Packaging
{
    /// <summary>
    /// 水平方向の位置
    /// </summary>
    [GuidAttribute("A5AA1A86-5A09-4A84-A8FD-0183B1BE30D7")]
    [ComVisible(true)]
    public enum HAlignType
    {
        /// <summary> 左 </summary>
        Left,
        /// <summary> 中央 </summary>
        Center,
        /// <summary> 右 </summary>
        Right
    }

}
