namespace Galsavo.Packaging.Cover
{
    using System.Runtime.InteropServices;
    using Galsavo.Packaging.Graphics;
    using Galsavo.Packaging.Pdf;

    /// <summary>
    /// Cover group of a document, exposed to COM as a dual interface; front and back covers each
    /// have graphics and a PDF reference.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("09CB4EF8-34B1-40A0-A025-8E41836B15CA")]
    public interface ICoverGroup
    {
        /// <summary>
        /// ダイナミックフォーム図形を取得する
        /// </summary>
        /// <returns></returns>
        IGraphicsHost GetVariableForm();

        /// <summary> フロントカバーのGraphicsを取得する </summary>
        /// <returns></returns>
        IGraphicsHost GetFrontCoverGraphics();

        /// <summary> バックカバーのGraphicsを取得する </summary>
        /// <returns></returns>
        IGraphicsHost GetBackCoverGraphics();

        /// <summary> PDFリファレンスを取得する </summary>
        /// <returns></returns>
        IReference GetFrontCoverReference();

        /// <summary> PDFリファレンスを取得する </summary>
        /// <returns></returns>
        IReference GetBackCoverReference();

        /// <summary> すべてのGraphicsデータを削除する </summary>
        void ClearAllGraphicsData();

        /// <summary> FrontCoverGraphicsが参照されているかどうか </summary>
        bool IsFrontCoverGraphicsEmpty { get; }

        /// <summary> Backを参照しているか </summary>
        bool IsBackCoverGraphicsEmpty { get; }
    }
}
