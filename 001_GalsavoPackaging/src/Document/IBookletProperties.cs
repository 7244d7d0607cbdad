using System.Runtime.InteropServices;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// コンテンツに含まれるブックレット形式の詳細
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("D9E7BDA5-5527-402C-9D70-C769946126E7")]
    public interface IBookletProperties
    {
        /// <summary> 背幅 </summary>
        double SpineLength { get; set; }
        /// <summary> 綴じ位置</summary>
        BindingType BindingPosition { get; set; }
        /// <summary> 余白 </summary>
        Margin Margin { get; set; }
    }

    /// <summary>
    /// 封筒プロパティ。独自のメンバは持たない
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("5E3A9B17-C4D8-4F26-B0E1-8D7C6A2F5B93")]
    public interface IEnvelopeProperties
    {
    }
}
