using System.Runtime.InteropServices;
using Galsavo.Packaging.Pdf;

namespace Galsavo.Packaging.Contents
{
    /// <summary>
    /// Pageの実体
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("CF012A37-34C3-49D4-92BC-14506709214A")]
    public interface IPage
    {
        /// <summary> 面付け </summary>
        NupType Nup { get; set; }
        /// <summary> 面付け方向 </summary>
        NupOrientationType NupOrientation { get; set; }
        /// <summary> 参照用クラス取得 </summary>
        IReference GetReference();
    }
}
