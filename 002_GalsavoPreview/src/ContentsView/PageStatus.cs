namespace Galsavo.Preview.ContentsView
{
    /// <summary>
    /// ページの状態
    /// </summary>
    public enum PageStatus
    {
        /// <summary>静止</summary>
        None,
        /// <summary>めくり終えたページが落ちるアニメーション中</summary>
        DropAnimation,
        /// <summary>ページをめくるアニメーション中</summary>
        TurnAnimation
    }
}
