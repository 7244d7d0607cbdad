/*
 * Holds six double values and converts them to and from one comma-separated text. ToString writes
 * them in the order A to F with the invariant culture, and FromString reads them back in the same
 * order.
 */
using System;

using System.Runtime.InteropServices;

using System.Xml.Serialization;
using System.Globalization;

namespace Galsavo.Packaging
{
    /// <summary>
    /// アフィン変換行列構造体
    /// </summary>
    [Guid("7F4FA54F-ECE2-4E41-A97A-957407D4E393")]
    [ComVisible(true)]
    public struct Matrix
    {
        public double A;
        public double B;
        public double C;
        public double D;
        public double E;
        public double F;

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="_a">変換マトリクスのパラメータ</param>
        /// <param name="_b">変換マトリクスのパラメータ</param>
        /// <param name="_c">変換マトリクスのパラメータ</param>
        /// <param name="_d">変換マトリクスのパラメータ</param>
        /// <param name="_e">変換マトリクスのパラメータ</param>
        /// <param name="_f">変換マトリクスのパラメータ</param>
        public Matrix(double _a, double _b, double _c, double _d, double _e, double _f)
        {
            A = _a;
            B = _b;
            C = _c;
            D = _d;
            E = _e;
            F = _f;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>カンマ区切りの文字列</returns>
        [ComVisible(false)]
        public override string ToString()
        {
            // Fields are joined with ", ". For example, new Matrix(1, 0, 0, 1, 10, 20) gives "1,
            // 0, 0, 1, 10, 20", and double.Parse accepts the space after each comma when reading
            // it back.
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}, {4}, {5}", A, B, C, D, E, F);
        }

        [ComVisible(false)]
        public static Matrix FromString(string transString)
        {
            string[] items = transString.Split(',');

            // Fewer than six tokens throws ArgumentException with no message. Tokens after the
            // sixth are ignored, and a token that is not a number throws from double.Parse.
            if (items.Length < 6)
            {
                throw new ArgumentException();
            }

            Matrix mat = new Matrix()
            {
                A = double.Parse(items[0],CultureInfo.InvariantCulture)
                ,B = double.Parse(items[1],CultureInfo.InvariantCulture)
                ,C = double.Parse(items[2],CultureInfo.InvariantCulture)
                ,D = double.Parse(items[3],CultureInfo.InvariantCulture)
                ,E = double.Parse(items[4],CultureInfo.InvariantCulture)
                ,F = double.Parse(items[5], CultureInfo.InvariantCulture)
            };

            return mat;
        }
    }
}
