using System.Runtime.InteropServices;

namespace Galsavo.Packaging
{
    /// <summary>
    /// 入力トレイタイプ
    /// </summary>
    [GuidAttribute("2B83C51A-1219-48F0-A9AC-7E59B35D40C2")]
    [ComVisible(true)]
    public enum InputTrayType
    {
        /// <summary>AUTO</summary>
        Auto,
        /// <summary>TRAY1</summary>
        Tray1,
        /// <summary>TRAY2</summary>
        Tray2,
        /// <summary>TRAY3</summary>
        Tray3,
        /// <summary>FEEDER</summary>
        Feeder,
        /// <summary>COVER_FEEDER</summary>
        CoverFeeder,
        /// <summary>COVER_CASSETTE</summary>
        CoverCassette,
    }
}
