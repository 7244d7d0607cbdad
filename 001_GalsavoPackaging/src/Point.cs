/*
 * A COM-visible pair of double coordinates whose text form "X, Y" is written in the invariant
 * culture and read back by FromString.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Galsavo.Packaging
{
    /// <summary>
    /// Point構造体
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute("0944855E-FE5A-4A99-87E4-FAA8FFF48299")]
    public struct Point
    {
        /// <summary>
        /// 左端のX座標(左上からmm単位)
        /// </summary>
        public double X;
        /// <summary>
        /// 上端のY座標(左上からmm単位)
        /// </summary>
        public double Y;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// 文字列出力
        /// </summary>
        [ComVisible(false)]
        public override string ToString()
        {
            // Invariant formatting keeps a dot as the decimal mark, so the comma can only be the
            // separator; for example, (1.5, 2) gives "1.5, 2".
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", this.X, this.Y);
        }
        /// <summary>文字列からPointに変換。</summary>
        /// <param name="rectString">文字列 </param>
        /// <returns>Pointに変換された文字列</returns>
        [ComVisible(false)]
        public static Point FromString(string rectString)
        {
            //","でスプリットして座標を得る
            string[] tokens = rectString.Split(new char[] { ',' });
            // Input with no comma, such as "5", yields one token and is rejected; any tokens after
            // the second, as in "1,2,3", are ignored.
            if (tokens.Length < 2)
            {
                //座標に変換できない場合は例外を返す
                throw new ArgumentException();
            }
            // The second token keeps the space that ToString writes after the comma, and
            // double.Parse accepts leading whitespace, so "1.5, 2" parses back to (1.5, 2); a
            // non-numeric token throws FormatException.
            return new Point()
            {
                X = double.Parse(tokens[0], CultureInfo.InvariantCulture),
                Y = double.Parse(tokens[1], CultureInfo.InvariantCulture)
            };
        }

    }
}
