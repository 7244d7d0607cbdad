// Stand-in for WPF's System.Windows.Media colour types (PresentationCore), which Mono lacks.
// Only what GalsavoPackageLib calls: Color.FromArgb and its channels, Colors.White, ColorConverter.
using System;
using System.ComponentModel;
using System.Globalization;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        /// <summary>The string form is #AARRGGBB.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public static class Colors
    {
        public static Color White { get { return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF); } }
    }

    /// <summary>
    /// Converts a colour to #AARRGGBB (through the inherited ConvertToString) and back from
    /// #AARRGGBB or #RRGGBB.
    /// </summary>
    public sealed class ColorConverter : TypeConverter
    {
        public static new object ConvertFromString(string value)
        {
            if (value == null || !value.StartsWith("#") || (value.Length != 7 && value.Length != 9))
            {
                throw new FormatException("Token is not valid.");
            }
            uint argb = uint.Parse(value.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (value.Length == 7)
            {
                argb |= 0xFF000000;
            }
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
