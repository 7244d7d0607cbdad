/*
 * Holds an ARGB color plus a flag, and turns it into one text value and back so it can be stored
 * as a single XML attribute. Both writers pass the channels through the WPF Color and a shared
 * ColorConverter, then add the flag after a comma. ConvertFromString splits on commas and reverses
 * these steps, so text written here reads back to the same values.
 */
using System;

using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Galsavo.Packaging
{
    /// <summary>
    /// RGB色構造体
    /// </summary>
    [Guid("6F6D2913-F3DB-4429-A8C4-D6D7E0663828")]
    [ComVisible(true)]
    public struct Color
    {
        // モノの変換用
        private static ColorConverter _colorConverter = new ColorConverter();

        /// <summary>
        /// 透明度
        /// </summary>
        public byte A;

        /// <summary>
        /// 赤
        /// </summary>
        public byte R;

        /// <summary>
        /// 緑
        /// </summary>
        public byte G;

        /// <summary>
        /// 青
        /// </summary>
        public byte B;

        /// <summary>
        /// 特色かどうか
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsNoColor;

        /// <summary>
        /// 色構造体生成
        /// </summary>
        /// <param name="a">透明度</param>
        /// <param name="r">赤</param>
        /// <param name="g">緑</param>
        /// <param name="b">青</param>
        public Color(byte a,byte r,byte g,byte b,bool isNoColor)
        {
            // All five fields are set from the arguments unchecked. The byte type alone keeps each
            // channel in 0 to 255.
            A = a;
            R = r;
            G = g;
            B = b;
            IsNoColor = isNoColor;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>A,R,G,B,の順でそれぞれの数値の文字列</returns>
        [ComVisible(false)]
        public override string ToString()
        {
            System.Windows.Media.Color systemColor = System.Windows.Media.Color.FromArgb(A, R, G, B);
            // The converter writes the WPF color as a hex string and the flag prints as True or
            // False. So A=255, R=255, G=0, B=0 with the flag clear gives "#FFFF0000,False".
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", _colorConverter.ConvertToString(systemColor), this.IsNoColor);
        }

        /// <summary>
        /// Static form of ToString with the same output. FontStyle uses it for its serialized color
        /// attribute.
        /// </summary>
        public static string ConvertToString(Color color)
        {
            System.Windows.Media.Color systemColor = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", _colorConverter.ConvertToString(systemColor), color.IsNoColor);
        }

        /// <summary>
        /// 文字列変換処理
        /// </summary>
        /// <returns>色構造体</returns>
        public static Color ConvertFromString(string colorString)
        {
            System.Windows.Media.Color systemColor = System.Windows.Media.Colors.White;
            bool blIsNoColor = false;
            // string.Split always returns at least one element, so the first token always goes to
            // the converter. A text with no comma leaves the flag false: "#FF00FF00" gives an
            // opaque green with IsNoColor false.
            string[] items = colorString.Split(',');
            if (items.Length >= 1)
            {
                systemColor = (System.Windows.Media.Color)ColorConverter.ConvertFromString(items[0]);
            }
            if (items.Length >= 2)
            {
                // A second token that bool.TryParse rejects, such as "yes", falls back to false
                // instead of throwing.
                if(bool.TryParse(items[1],out blIsNoColor) == false)
                {
                    blIsNoColor = false;
                }
            }
            // The channels are copied field by field from the WPF color. Any tokens after the
            // second are ignored.
            Color color = new Color()
            {
                A = systemColor.A
                ,B = systemColor.B
                ,G = systemColor.G
                ,R = systemColor.R
                ,IsNoColor = blIsNoColor
            };

            return color;
        }
    }
}
