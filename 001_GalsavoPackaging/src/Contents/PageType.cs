namespace Galsavo.Packaging.Contents
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ページタイプ
    /// </summary>
    [GuidAttribute("EB3DDFEE-D2E5-4B04-A373-73A4FB158391")]
    [ComVisible(true)]
    public enum PageType
    {
        /// <summary>
        /// ページ
        /// </summary>
        Page = 1,
        /// <summary>
        /// タイトルページ
        /// </summary>
        TitlePage = 2,
    }
}
