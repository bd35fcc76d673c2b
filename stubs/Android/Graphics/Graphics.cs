// Stand-in of Android.Graphics (Mono.Android): colours, bitmaps that keep their pixels and write PNG, drawables.
using System;
using System.IO;
using System.IO.Compression;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { ToArgb = argb; }

        public int ToArgb { get; }

        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var valor = uint.Parse(hex, NumberStyles.HexNumber);
            return new Color((int)(hex.Length == 6 ? 0xFF000000 | valor : valor));
        }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Black => new Color(unchecked((int)0xFF000000));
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

        /// <summary>Writes the pixels as a PNG file (8-bit RGBA).</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format != CompressFormat.Png)
            {
                throw new NotImplementedException("the stand-in bitmap writes PNG only");
            }
            var crudo = new MemoryStream();
            for (int y = 0; y < Height; y++)
            {
                crudo.WriteByte(0);
                for (int x = 0; x < Width; x++)
                {
                    int p = pixeles[y * Width + x];
                    crudo.WriteByte((byte)(p >> 16));
                    crudo.WriteByte((byte)(p >> 8));
                    crudo.WriteByte((byte)p);
                    crudo.WriteByte((byte)(p >> 24));
                }
            }
            var comprimido = new MemoryStream();
            using (var z = new ZLibStream(comprimido, CompressionLevel.Fastest, true))
            {
                crudo.Position = 0;
                crudo.CopyTo(z);
            }
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var cabecera = new byte[13];
            EscribirEntero(cabecera, 0, Width);
            EscribirEntero(cabecera, 4, Height);
            cabecera[8] = 8;
            cabecera[9] = 6;
            Trozo(stream, "IHDR", cabecera);
            Trozo(stream, "IDAT", comprimido.ToArray());
            Trozo(stream, "IEND", new byte[0]);
            return true;
        }

        static void EscribirEntero(byte[] b, int i, int v)
        {
            b[i] = (byte)(v >> 24);
            b[i + 1] = (byte)(v >> 16);
            b[i + 2] = (byte)(v >> 8);
            b[i + 3] = (byte)v;
        }

        static void Trozo(Stream s, string tipo, byte[] datos)
        {
            var largo = new byte[4];
            EscribirEntero(largo, 0, datos.Length);
            s.Write(largo);
            var cuerpo = new byte[4 + datos.Length];
            System.Text.Encoding.ASCII.GetBytes(tipo).CopyTo(cuerpo, 0);
            datos.CopyTo(cuerpo, 4);
            s.Write(cuerpo);
            var crc = new byte[4];
            EscribirEntero(crc, 0, (int)Crc32(cuerpo));
            s.Write(crc);
        }

        static uint Crc32(byte[] datos)
        {
            uint c = 0xFFFFFFFF;
            foreach (var b in datos)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
            }
            return c ^ 0xFFFFFFFF;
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
