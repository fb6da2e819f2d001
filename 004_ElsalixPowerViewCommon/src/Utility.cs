using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Small helpers shared by the whole program.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Gets how many units of the given <see cref="GraphicsUnit"/> make one inch; Display,
        /// World and Pixel count as 1/100 inch.
        /// </summary>
        public static float GetGraphicsUnitScale(GraphicsUnit unit)
        {
            switch (unit)
            {
                case GraphicsUnit.Inch:
                    return 1f;
                case GraphicsUnit.Point:
                    return 72f;
                case GraphicsUnit.Document:
                    return 300f;
                case GraphicsUnit.Millimeter:
                    return 25.4f;
                default:
                    return 100f;
            }
        }

        /// <summary>
        /// The width of one screen pixel (1/100 inch, as Display counts it) in the given unit.
        /// </summary>
        public static float Get1PixelWidth(GraphicsUnit unit)
        {
            return GetGraphicsUnitScale(unit) / 100f;
        }

        /// <summary>
        /// The value moved into the range min..max.
        /// </summary>
        public static int Limit(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        #region Operating system

        /// <summary>
        /// Windows Vista or later, which draws the newer look of controls.
        /// </summary>
        public static bool IsVistaGui
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6; }
        }

        /// <summary>
        /// Windows XP (5.1) or later.
        /// </summary>
        public static bool IsXpOrLater
        {
            get
            {
                Version v = Environment.OSVersion.Version;
                return Environment.OSVersion.Platform == PlatformID.Win32NT && (v.Major > 5 || (v.Major == 5 && v.Minor >= 1));
            }
        }

        /// <summary>
        /// The operating system name, version and service pack.
        /// </summary>
        public static string CurrentWindowsVersionWithSP
        {
            get { return Environment.OSVersion.VersionString; }
        }

        public static bool IsApp64Bit
        {
            get { return Environment.Is64BitProcess; }
        }

        public static bool IsOS64Bit
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// A 32-bit program on a 64-bit system.
        /// </summary>
        public static bool IsWoW64
        {
            get { return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess; }
        }

        #endregion Operating system

        #region Conversions

        /// <summary>
        /// Parses the text as an integer; text that is not one gives 0.
        /// </summary>
        public static int ToInt32(string text)
        {
            int result;
            return int.TryParse(text, out result) ? result : 0;
        }

        /// <summary>
        /// Writes the value in the given base (2 to 36), for example 5 in base 2 gives "101".
        /// </summary>
        public static string DecimalToBase(int value, int numberBase)
        {
            const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            if (numberBase < 2 || numberBase > digits.Length) throw new ArgumentOutOfRangeException("numberBase");
            if (value == 0) return "0";
            var sb = new StringBuilder();
            long rest = Math.Abs((long)value);
            while (rest > 0)
            {
                sb.Insert(0, digits[(int)(rest % numberBase)]);
                rest /= numberBase;
            }
            if (value < 0) sb.Insert(0, '-');
            return sb.ToString();
        }

        /// <summary>
        /// Removes the characters that Xml cannot hold; null stays null.
        /// </summary>
        public static string GetXmlSafeString(string text)
        {
            if (text == null) return null;
            return new string(text.Where(XmlConvert.IsXmlChar).ToArray());
        }

        /// <summary>
        /// The largest value of an enum type, as an integer.
        /// </summary>
        public static int GetMaxEnumValue(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>().Max(v => Convert.ToInt32(v));
        }

        #endregion Conversions

        #region Collections

        /// <summary>
        /// Stable in-place sort, quick for lists that are nearly sorted already.
        /// </summary>
        public static void InsertionSort<T>(IList<T> list, Comparison<T> comparison)
        {
            for (int i = 1; i < list.Count; i++)
            {
                T item = list[i];
                int j = i - 1;
                while (j >= 0 && comparison(list[j], item) > 0)
                {
                    list[j + 1] = list[j];
                    j--;
                }
                list[j + 1] = item;
            }
        }

        /// <summary>
        /// Rotates the array in place so that the part after index comes first: a ring buffer
        /// whose newest item is at index becomes ordered oldest first.
        /// </summary>
        public static void SwapArrayParts<T>(T[] array, int index)
        {
            int split = index + 1;
            if (split <= 0 || split >= array.Length) return;
            T[] head = new T[split];
            Array.Copy(array, 0, head, 0, split);
            Array.Copy(array, split, array, 0, array.Length - split);
            Array.Copy(head, 0, array, array.Length - split, split);
        }

        /// <summary>
        /// The index of the combo box item whose text is the projected text of the item, or -1.
        /// </summary>
        public static int FindMatch<T>(ComboBox comboBox, T item, Func<T, string> projection)
        {
            string text = projection(item);
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if (comboBox.GetItemText(comboBox.Items[i]) == text)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion Collections

        #region Drawing

        /// <summary>
        /// Adds amount to each of red, green and blue (a negative amount darkens), kept within
        /// 0 to 255.
        /// </summary>
        public static Color GetLighterColor(Color color, int amount)
        {
            return GetLighterColor(color, amount, color.A);
        }

        public static Color GetLighterColor(Color color, int amount, int alpha)
        {
            return Color.FromArgb(alpha, Clamp(color.R + amount), Clamp(color.G + amount), Clamp(color.B + amount));
        }

        private static int Clamp(int value)
        {
            return Math.Max(0, Math.Min(255, value));
        }

        /// <summary>
        /// Width in pixels of the text drawn in the font.
        /// </summary>
        public static int MeasureDisplayStringWidth(string text, Font font)
        {
            return TextRenderer.MeasureText(text, font).Width;
        }

        public static Size MeasureDisplayStringSize(string text, Font font, Size proposedSize, TextFormatFlags flags)
        {
            return TextRenderer.MeasureText(text, font, proposedSize, flags);
        }

        public static Icon GetIconFromBitmap(Bitmap bitmap)
        {
            return Icon.FromHandle(bitmap.GetHicon());
        }

        public static void SetFormIconFromBitmap(Form form, Bitmap bitmap)
        {
            form.Icon = GetIconFromBitmap(bitmap);
        }

        /// <summary>
        /// A cursor showing the bitmap, with its hot spot at the given pixel; built as .cur file
        /// data (32-bit image and mask).
        /// </summary>
        public static Cursor CreateCursor(Bitmap bitmap, int xHotspot, int yHotspot)
        {
            int w = bitmap.Width, h = bitmap.Height;
            int maskStride = ((w + 31) / 32) * 4;
            int imageSize = 40 + w * h * 4 + maskStride * h;
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                // Header and the one directory entry; for cursors planes and bit count hold the
                // hot spot.
                bw.Write((short)0); bw.Write((short)2); bw.Write((short)1);
                bw.Write((byte)(w >= 256 ? 0 : w)); bw.Write((byte)(h >= 256 ? 0 : h)); bw.Write((byte)0); bw.Write((byte)0);
                bw.Write((short)xHotspot); bw.Write((short)yHotspot);
                bw.Write(imageSize); bw.Write(6 + 16);
                // BITMAPINFOHEADER: the height counts image and mask together.
                bw.Write(40); bw.Write(w); bw.Write(h * 2); bw.Write((short)1); bw.Write((short)32);
                bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0);
                for (int y = h - 1; y >= 0; y--)
                {
                    for (int x = 0; x < w; x++)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        bw.Write(c.B); bw.Write(c.G); bw.Write(c.R); bw.Write(c.A);
                    }
                }
                for (int y = h - 1; y >= 0; y--)
                {
                    var row = new byte[maskStride];
                    for (int x = 0; x < w; x++)
                    {
                        if (bitmap.GetPixel(x, y).A == 0)
                        {
                            row[x / 8] |= (byte)(0x80 >> (x % 8));
                        }
                    }
                    bw.Write(row);
                }
                bw.Flush();
                ms.Position = 0;
                return new Cursor(ms);
            }
        }

        #endregion Drawing
    }
}
