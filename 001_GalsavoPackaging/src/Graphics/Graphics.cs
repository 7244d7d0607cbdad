using System;
using System.Windows;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.IO.Packaging;
using System.Linq;

namespace Galsavo.Packaging.Graphics
{
    /// <summary>
    /// GraphicsType
    /// </summary>
    [ComVisible(true)]
    [Guid("00C374D2-F2D9-43B3-9A9D-BCF1F6E6D35F")]
    public enum GraphicsType
    {
        /// <summary>
        /// 直線 Object
        /// </summary>
        Line = 0,
        /// <summary>
        /// 楕円 Object
        /// </summary>
        Ellipse = 1,
        /// <summary>
        /// 矩形 Object
        /// </summary>
        Rectangle = 2,
        /// <summary>
        /// 画像 Object
        /// </summary>
        ImageBlock = 3,
        /// <summary>
        /// TextBlock Object
        /// </summary>
        TextBlock = 4,
        /// <summary>
        /// ページ番号 Object
        /// </summary>
        PageNumberBlock = 5,
        /// <summary>
        /// 連番 Object
        /// </summary>
        SerialNumberBlock = 6,
        /// <summary>
        /// 日付 Object
        /// </summary>
        DateBlock = 7,
        /// <summary>
        /// 透かし Object
        /// </summary>
        WaterMarkBlock = 8,
    }

    /// <summary>
    /// Alignment Type
    /// </summary>
    [Guid("BC2614ED-F0E7-485F-80C0-8ED279FFBF1F")]
    [ComVisible(true)]
    public enum DynAlignType
    {
        /// <summary>
        /// Zero is the default, so a page number block with no alignment set reads as None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Outer and Inner here are 1 and 2, the reverse of MarginType, where Inner is 1 and Outer
        /// is 2; converting between the two enums by casting the number swaps them.
        /// </summary>
        Outer = 1,
        Inner = 2,
        Center = 3
    }

    /// <summary>
    /// OrientationType
    /// </summary>
    [ComVisible(true)]
    [Guid("EAF109AC-B8CD-4464-B75F-246C7A359065")]
    public enum OrientationType
    {
        /// <summary> Vertical </summary>
        Vertical = 0,
        /// <summary> Horizontal </summary>
        Horizontal = 1
    }

    /// <summary>
    /// Brushタイプ
    /// </summary>
    [ComVisible(true)]
    [Guid("4D859E58-8F7C-4FA0-8128-6392DE159028")]
    public enum BrushType
    {
        /// <summary>単色Object Brush</summary>
        SolidBrush = 0,
    }

    /// <summary>
    /// 線タイプ
    /// </summary>
    [ComVisible(true)]
    [Guid("9837E66B-B270-4F82-9433-AC147C278305")]
    public enum LineDashType
    {
        /// <summary>Continuous</summary>
        Continuous = 0,
        /// <summary>Dash 1</summary>
        Dash1 = 1,
        /// <summary>Dash 2</summary>
        Dash2 = 2,
        /// <summary>Dot 1</summary>
        Dot1 = 3,
        /// <summary>Dot 2</summary>
        Dot2 = 4,
        /// <summary>Chain 1</summary>
        Chain1 = 5,
        /// <summary>Chain 2</summary>
        Chain2 = 6,
        /// <summary>Chain 3</summary>
        Chain3 = 7
    }

    #region Interface

    /// <summary>
    /// Graphics Object のリスト
    /// </summary>
    [ComVisible(true)]
    [Guid("82C3F842-6254-4BDD-BC4A-540CF2F57684")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IGraphicsHost
    {
        /// <summary>
        /// 指定された ID の模様を検索する
        /// </summary>
        /// <param name="id">取得する模様の Identifier 値</param>
        /// <returns>ID に対応するインスタンス</returns>
        IDrawingBase GetGraphicsObj(UInt32 id);

        /// <summary>
        /// 指定された番号の模様を検索する
        /// </summary>
        /// <param name="index">取得する模様の番号</param>
        /// <returns>番号に対応するインスタンス</returns>
        IDrawingBase GetGraphicsObjFromIndex(int index);

        /// <summary>
        /// ユーザの要求に応じて模様を描く
        /// </summary>
        /// <param name="type">描く模様の種類</param>
        /// <returns>描かれたインスタンス</returns>
        IDrawingBase DrawGraphicsObj(GraphicsType type);

        /// <summary>
        /// ユーザの要求に応じて模様を複製して描く
        /// </summary>
        /// <param name="obj">複製する模様のインスタンス</param>
        /// <returns>描かれたインスタンス</returns>
        IDrawingBase DrawCopyGraphicsObj(IDrawingBase obj);

        /// <summary>
        /// 指定された模様番号を検索する
        /// </summary>
        /// <param name="id">検索する模様の構成 ID</param>
        /// <returns>見つかったインスタンスの番号．見つからないとき - 1</returns>
        int IndexOfGraphicsObj(UInt32 id);

        /// <summary>
        /// Graphics オブジェクトを移動する
        /// </summary>
        /// <param name="from">移行前の Graphics オブジェクトのインデクス</param>
        /// <param name="to">移行後の Graphics オブジェクトのインデクス</param>
        void MoveGraphics(int from, int to);

        /// <summary>
        /// 指定された模様を削除する
        /// </summary>
        /// <param name="id">削除する模様の構成 ID</param>
        void DeleteGraphics(UInt32 id);

        /// <summary>
        /// すべての模様を削除する
        /// </summary>
        void DeleteAllGraphics();

        /// <summary>
        /// ユーザの要求に応じて Brushを描く
        /// </summary>
        /// <param name="type">描くBrushの種類</param>
        /// <returns>描かれたインスタンス</returns>
        IBrushBase CreateBrush(BrushType type);

        /// <summary>
        /// ユーザの要求に応じて Brushを複製して描く
        /// </summary>
        /// <param name="brush">複製するBrushのインスタンス</param>
        /// <returns>描かれたインスタンス</returns>
        IBrushBase CopyBrush(IBrushBase brush);

        /// <summary>
        /// グラフィックプロパティが所有するGraphicsObjectの個数を取得
        /// </summary>
        int GraphicsObjCount { get; }
    }

    /// <summary>
    /// Brush の基本 Interface を提供します．
    /// </summary>
    [ComVisible(true)]
    [Guid("0674AFE4-AC66-440C-B0EF-666112AEDCF2")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBrushBase
    {
        /// <summary>
        /// brush の種類を取得する
        /// </summary>
        BrushType BrushType { get; }
    }



    /// <summary>
    /// 単色Brushを実装します
    /// </summary>
    [ComVisible(true)]
    [Guid("FD4FD0DB-8657-4E8E-AECE-1B9FB9EBC276")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISolidBrush
    {
        /// <summary>
        /// brushの色
        /// </summary>
        Color Color { get; set; }
    }


    /// <summary>
    /// drawing 系統の Interface を提供します．
    /// </summary>
    [ComVisible(true)]
    [Guid("1FC63925-E92C-4B60-98E9-316EFCDF5078")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBoundsBase
    {
        /// <summary>
        /// 外接矩形
        /// </summary>
        Rect BoundsRect { get; set; }

        /// <summary>
        /// オブジェクトを塗りつぶすブラシ
        /// </summary>
        IBrushBase Fill { get; set; }
    }

    /// <summary>
    /// DrawingBase Interface を提供する
    /// </summary>
    [ComVisible(true)]
    [Guid("43145E67-B42C-4849-9A08-66E4C1DDF4DA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDrawingBase
    {
        /// <summary>
        /// 描画オブジェクトの種類を取得する
        /// </summary>
        GraphicsType DrawingType { get; }

        /// <summary>
        /// 識別番号を取得する
        /// </summary>
        UInt32 Identifier { get; }

        /// <summary>
        /// 所属Regionを指定
        /// </summary>
        RegionType TargetRegion { get; set; }

        /// <summary>
        /// Renderの拡大、回転を行うMatrix
        /// </summary>
        Matrix RenderTransform { get; set; }

        /// <summary>
        /// オブジェクトの輪郭を描く Pen の太さ
        /// </summary>
        double Stroke { get; set; }

        /// <summary>
        /// オブジェクトの輪郭を描く Pen のBrush
        /// </summary>
        IBrushBase StrokeColor { get; set; }
        
        /// <summary>
        /// オブジェクトの輪郭を描く線の種類
        /// </summary>
        LineDashType LineDash { get; set; }
    }

    /// <summary>
    /// 直線 Group の Interface を提供する．
    /// </summary>
    [ComVisible(true)]
    [Guid("15F243E9-BD16-4DDB-8967-C57FBC16D818")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILine
    {
        /// <summary>
        /// 直線の始点
        /// </summary>
        Point StartPoint { get; set; }

        /// <summary>
        /// 直線の終点
        /// </summary>
        Point EndPoint { get; set; }
    }

    /// <summary>
    /// 画像オブジェクトのプロパティを提供する
    /// </summary>
    [ComVisible(true)]
    [Guid("2C86F5CB-C940-419D-949C-216EAA774804")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IImageBlock
    {
        /// <summary>
        /// 画像の配置始点
        /// </summary>
        Point ImageOrigin { get; set; }

        /// <summary>
        /// 画像の拡大, 縮小倍率
        /// </summary>
        double ImageScale { get; set; }

        /// <summary>
        /// 画像ファイルの書き出し
        /// </summary>
        /// <param name="outpath"></param>
        void GetImageData([MarshalAs(UnmanagedType.LPWStr)] string outpath);

        /// <summary>
        /// 画像のファイルを読み込む
        /// </summary>
        /// <param name="inpath"></param>
        void SetImageData([MarshalAs(UnmanagedType.LPWStr)] string inpath);
    }

    /// <summary>
    /// PageNumBlock Group の Interface を提供する．
    /// </summary>
    [ComVisible(true)]
    [Guid("E78F90B7-6138-48CA-9D36-1F9550DA3BE2")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPageNumberBlock
    {
        /// <summary>
        /// ページ番号の動的配置
        /// </summary>
        DynAlignType DynamicAlign { get; set; }

        /// <summary>
        /// 印刷開始ページ番号
        /// </summary>
        UInt16 StartPage { get; set; }

        /// <summary>
        /// ページ番号開始値
        /// </summary>
        UInt16 StartPageNumber { get; set; }
    }

    /// <summary>
    /// ISerialNumberBlock Interfaceを実装する
    /// </summary>
    [ComVisible(true)]
    [Guid("EEBE4A6E-4E76-4BF9-B701-E09371FD49C1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISerialNumberBlock 
    {
        /// <summary>
        /// シリアルナンバー開始値
        /// </summary>
        UInt16 StartNumber { get; set; }
    }

    /// <summary>
    /// テキストのプロパティを提供する
    /// </summary>
    [ComVisible(true)]
    [Guid("4F0E2BD3-296A-436B-9E3C-0020BC4E29AA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITextBlock
    {
        /// <summary>
        /// 縦方向にそったテキストブロックの位置
        /// </summary>
        VAlignType VerticalTextAlign { get; set; }

        /// <summary>
        /// 横方向にそったテキストブロックの位置
        /// </summary>
        HAlignType HorizontalTextAlign { get; set; }

        /// <summary>
        /// テキストブロックの向き
        /// </summary>
        OrientationType TextOrientation { get; set; }

        /// <summary>
        /// テキストブロックのテキスト
        /// </summary>
        string Text
        {
            // The text is returned as a null-terminated wide string rather than a BSTR, so COM
            // callers must use that convention when they read it.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
            // The setter takes a null-terminated wide string, so embedded null characters end the
            // text as the interop layer sees it.
            [param: MarshalAs(UnmanagedType.LPWStr)]
            set;
        }

        /// <summary>
        /// テキストブロックの Font に関する情報
        /// </summary>
        FontStyle FontStyle { get; set; }
    }

    /// <summary>
    /// 日付ブロック。ITextBlock 以外のメンバは持たない
    /// </summary>
    [ComVisible(true)]
    [Guid("3B8C1E52-6A0F-4D47-9E2B-5C1F7A4D8E31")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDateBlock
    {
    }

    /// <summary>
    /// 透かしブロック。ITextBlock 以外のメンバは持たない
    /// </summary>
    [ComVisible(true)]
    [Guid("A7D2F4C9-1E6B-4B83-8C5A-2F9E0D3B7A64")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWaterMarkBlock
    {
    }
    #endregion

}
