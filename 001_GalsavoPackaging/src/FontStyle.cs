/*
 * Carries a font's family, size, color and style flags in a form that serializes to XML attributes
 * and passes to COM. The serializer skips the color field itself. The _FontColor property carries
 * it instead as one text attribute in Color's comma-separated form.
 */
using System;

using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Galsavo.Packaging
{
    /// <summary>
    /// フォントスタイル構造体
    /// </summary>
    [Guid("B54D4C18-83DB-4FBF-88A1-5F8751438440")]
    [ComVisible(true)]
    public struct FontStyle
    {
        /// <summary>
        /// フォントファミリ
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        [XmlAttribute]
        public string FontFamily;

        /// <summary>
        /// フォントサイズ
        /// </summary>
        [XmlAttribute]
        public double FontSize;

        /// <summary>
        /// フォント文字色
        /// </summary>
        [XmlIgnore]
        public Color FontColor;

        /// <summary>
        /// 太字かどうか
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        [XmlAttribute]
        public bool IsBold;

        /// <summary>
        /// 斜体かどうか
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        [XmlAttribute]
        public bool IsItalic;

        /// <summary>
        /// 下線の有り無し
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        [XmlAttribute]
        public bool IsUnderLine;

        /// <summary>
        /// シリアライズ用フォント色プロパティ
        /// </summary>
        [ComVisible(false)]
        [XmlAttribute("FontColor")]
        public string _FontColor
        {
            get
            {
                // Written in Color's text form, so an opaque black with the flag clear gives
                // "#FF000000,False".
                return Color.ConvertToString(FontColor);
            }
            set
            {
                // Parsing goes through Color.ConvertFromString, so text without a flag token reads
                // the flag as false.
                FontColor = Color.ConvertFromString(value);
            }
        }
    }
}
