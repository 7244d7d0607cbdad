namespace Galsavo.Packaging.Contents
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// 面付け方向
    /// </summary>
    [GuidAttribute("08ED0A27-B246-4DE6-BCC3-654E28523BBC")]
    [ComVisible(true)]
    public enum NupOrientationType
    {
        /// <summary>左から右。</summary>
        LeftToRight,
        /// <summary>右から左</summary>
        RightToLeft,
        /// <summary>左から下に向かって小さくする</summary>
        LeftToBottom,
        /// <summary>右から下に向かって小さくする</summary>
        RightToBottom
    }
}
