/*
 * Holds a rectangle as an origin and a size in doubles. It converts to and from comma-separated
 * text in the order X, Y, Width, Height, using the invariant culture both ways.
 */
using System;

using System.Runtime.InteropServices;
using System.Xml.Serialization;

using System.Windows;

namespace Galsavo.Packaging
{
    /// <summary>
    /// 矩形用構造体
    /// </summary>
    [ComVisible(true)]
    [Guid("8783B4E0-6928-404D-A9EE-87E43CC29C0D")]
    public struct Rect
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="x">矩形開始座標 X</param>
        /// <param name="y">矩形開始座標 Y</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Stringへの変換
        /// </summary>
        /// <returns>カンマ区切りの文字列</returns>
        [ComVisible(false)]
        public override string ToString()
        {
            // For example, new Rect(10, 20, 100, 50) gives "10, 20, 100, 50". double.Parse accepts
            // the spaces when the text is read back.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", X, Y, Width, Height);
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>4つの実数をカンマで区切った文字列</returns>
        [ComVisible(false)]
        public static Rect FromString(string rectString)
        {
            string[] items = rectString.Split(',');

            // Fewer than four tokens throws ArgumentException and extra tokens are ignored. Width
            // and Height are not checked for sign.
            if (items.Length < 4)
            {
                throw new ArgumentException();
            }

            // A non-numeric token throws from double.Parse before any value is returned.
            Rect rect = new Rect()
            {
                X = double.Parse(items[0], System.Globalization.CultureInfo.InvariantCulture),
                Y = double.Parse(items[1], System.Globalization.CultureInfo.InvariantCulture),
                Width = double.Parse(items[2], System.Globalization.CultureInfo.InvariantCulture),
                Height = double.Parse(items[3], System.Globalization.CultureInfo.InvariantCulture)
            };

            return rect;
        }
    }
}
