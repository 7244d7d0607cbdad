/*
 * Names the four page corners from which a turn can start.
 */
namespace Galsavo.Preview.ContentsView
{
    /// <summary>
    /// ページをめくり始める角
    /// </summary>
    public enum CornerOrigin
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
