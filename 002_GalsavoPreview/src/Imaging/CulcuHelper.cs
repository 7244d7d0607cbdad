/*
 * Converts a fractional rectangle into the whole-pixel rectangle that fully covers it.
 */
using System;
using System.Windows;

namespace Galsavo.Preview.Imaging
{
    /// <summary>
    /// 座標計算の補助クラス
    /// </summary>
    public static class CulcuHelper
    {
        /// <summary>
        /// 矩形を画素単位の矩形に変換する。位置は切り捨て、終端は切り上げて、元の矩形を覆う。
        /// </summary>
        public static Int32Rect ConvertRect(Rect rect)
        {
            if (rect.IsEmpty)
            {
                return Int32Rect.Empty;
            }
            int x = (int)Math.Floor(rect.X);
            int y = (int)Math.Floor(rect.Y);
            // Example: X 1.5 and width 2.2 give right 3.7, so x is 1 and the width is Ceiling(3.7)
            // - 1 = 3, which covers 1.5 to 3.7.
            return new Int32Rect(x, y, (int)Math.Ceiling(rect.Right) - x, (int)Math.Ceiling(rect.Bottom) - y);
        }
    }
}
