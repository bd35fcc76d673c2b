// Stand-in of Android.Graphics (Mono.Android): colours, bitmaps that keep their pixels and write PNG or JPEG, drawables.
using System;
using System.IO;
using System.Globalization;
using StbImageWriteSharp;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { ToArgb = argb; }

        public int ToArgb { get; }

        /// <summary>
        /// Colour names such as "red" fail here with a FormatException, where Android accepts them,
        /// and a string without '#' parses here, where Android throws IllegalArgumentException.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var valor = uint.Parse(hex, NumberStyles.HexNumber);
            return new Color((int)(hex.Length == 6 ? 0xFF000000 | valor : valor));
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        readonly int[] pixeles;

        Bitmap(int ancho, int alto, int[] pixeles)
        {
            Width = ancho;
            Height = alto;
            this.pixeles = pixeles;
        }

        /// <summary>
        /// New bitmaps start opaque white here, while Android starts them fully transparent.
        /// </summary>
        internal Bitmap(int ancho, int alto) : this(ancho, alto, new int[ancho * alto])
        {
            Array.Fill(pixeles, unchecked((int)0xFFFFFFFF));
        }

        public int Width { get; }

        public int Height { get; }

        public int GetPixel(int x, int y) => pixeles[y * Width + x];

        public void SetPixel(int x, int y, Color color) => pixeles[y * Width + x] = color.ToArgb;

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);

        public static Bitmap CreateBitmap(Bitmap source) => source == null ? null : new Bitmap(source.Width, source.Height, (int[])source.pixeles.Clone());

        /// <summary>Writes the pixels as a PNG or JPEG file (StbImageWriteSharp encodes them).</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var rgba = new byte[pixeles.Length * 4];
            for (int i = 0; i < pixeles.Length; i++)
            {
                int p = pixeles[i];
                rgba[i * 4] = (byte)(p >> 16);
                rgba[i * 4 + 1] = (byte)(p >> 8);
                rgba[i * 4 + 2] = (byte)p;
                rgba[i * 4 + 3] = (byte)(p >> 24);
            }
            var escritor = new ImageWriter();
            if (format == CompressFormat.Jpeg)
            {
                escritor.WriteJpg(rgba, Width, Height, ColorComponents.RedGreenBlueAlpha, stream, quality);
            }
            else
            {
                escritor.WritePng(rgba, Width, Height, ColorComponents.RedGreenBlueAlpha, stream);
            }
            return true;
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Png { get; } = new CompressFormat();

            public static CompressFormat Jpeg { get; } = new CompressFormat();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal readonly string Nombre;

        internal Drawable(string nombre) { Nombre = nombre; }

        public static Drawable CreateFromStream(Stream s, string srcName) => s == null ? null : new Drawable(srcName ?? "stream");
    }
}
