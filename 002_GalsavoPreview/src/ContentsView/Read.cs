namespace Galsavo.Preview.ContentsView
{
    /// <summary>
    /// 値を読み出すデリゲート
    /// </summary>
    public delegate T Read<T>();
}
