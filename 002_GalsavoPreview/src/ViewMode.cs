namespace Galsavo.Preview
{
    /// <summary>
    /// プレビューの表示モード
    /// </summary>
    public enum ViewMode
    {
        /// <summary>本文(ページめくり)</summary>
        Contents,
        /// <summary>表紙(平面)</summary>
        Cover,
        /// <summary>表紙(3D)</summary>
        Cover3D
    }
}
