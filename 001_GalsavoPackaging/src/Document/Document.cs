using System;
using System.Runtime.InteropServices;
using System.IO.Packaging;
using Galsavo.Packaging.Cover;
using Galsavo.Packaging.Pdf;
using System.Windows;

namespace Galsavo.Packaging.Document
{
    /// <summary>
    /// The enum is COM-visible, so its numeric values are part of the interface seen by COM
    /// clients; renumbering a member changes what existing callers pass.
    /// </summary>
    [ComVisible(true)]
    [Guid("79DA097F-0791-4E3B-8A56-533E9CDD1226")]
    public enum MarginType
    {
        /// <summary>
        /// Zero is the default for a new Margin, so an uninitialised MarginType reads as AutoScale.
        /// </summary>
        AutoScale = 0,
        Inner = 1,
        Outer = 2

    }

    /// <summary>
    /// Values are not consecutive; code that loops from the first to the last member, or uses the
    /// value as an array index, would hit undefined values.
    /// </summary>
    [ComVisible(true)]
    [Guid("423429C8-0B67-4B8F-B574-4455CCFBF443")]
    public enum PaperType
    {
        /// <summary>
        /// Letter is 1, so a default-initialised PaperType field holds 0, which names no member.
        /// </summary>
        Letter = 1,
        A4 = 9,
        A5 = 11,
        B5 = 13,
        /// <summary>
        /// User is the only value above the fixed sizes and stands apart from them.
        /// </summary>
        User = 256
    }

    /// <summary>
    /// Page Margin
    /// </summary>
    [ComVisible(true)]
    [Guid("94547F38-F74A-49A6-AC0A-59768738B732")]
    public struct Margin
    {
        /// <summary>
        /// Margin の有効 / 無効を指定
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        [System.Xml.Serialization.XmlAttribute("IsEnable")]
        public bool IsEnable;
        /// <summary>
        /// Marginの種類
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("MarginType")]
        public MarginType MarginType;
    }


    /// <summary>
    /// A dual interface exposes its members through both vtable and dispatch, so member order and
    /// signatures are fixed for compiled clients; add new members only at the end.
    /// </summary>
    [ComVisible(true)]
    [Guid("6D825C4C-8942-4BF4-A1B6-B7A745AF6A46")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocument
    {
        #region Property Group
        /// <summary>
        /// Coreプロパティ Groupの取得
        /// </summary>
        ICoreProperties GetCoreProperties();

        /// <summary>
        /// ドキュメントプロパティ Groupの取得
        /// </summary>
        IDocProperties GetDocProperties();

        /// <summary>
        /// 冊子プロパティGroupの取得
        /// </summary>
        IBookletProperties GetBookretProperties();

        /// <summary>
        /// 封筒プロパティGroupの取得
        /// </summary>
        IEnvelopeProperties GetEnvelopeProperties();

        #endregion

        /// <summary>
        /// 内容の取得
        /// </summary>
        Contents.IContents GetContents();

        /// <summary>
        /// 表紙 Group の取得
        /// </summary>
        ICoverGroup GetCoverGroup();

        /// <summary>
        /// Pdf Information の取得
        /// </summary>
        IPdfInfo GetPdfInfo();

        /// <summary>
        /// 内容の作成
        /// </summary>
        Contents.IContents CreateContents();

        /// <summary>
        /// 表紙 Group の作成
        /// </summary>
        ICoverGroup CreateCoverGroup();

        /// <summary>
        /// Pdf Information の作成
        /// </summary>
        IPdfInfo CraetePdfInfo();

        /// <summary>
        /// 文書の対象アプリケーション
        /// </summary>
        AppType TargetApp { get; }

        /// <summary>
        /// ファイル仕様のバージョンを取得
        /// </summary>
        string FileSpecVer
        {
            // The getter hands the string to the caller as a null-terminated wide string rather
            // than a BSTR, so the caller must read it with that convention.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
        }

    }
}
