namespace Galsavo.Packaging
{
    /// <summary>
    /// パーツのXMLルート要素を表す
    /// </summary>
    public interface ICruRetXmlRoot
    {
    }
}
