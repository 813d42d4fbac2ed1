// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables: colors, plain in-memory
// bitmaps (written out as real PNG files) and drawables that know their size.
using System;
using System.IO;
using System.IO.Compression;
using StandIn.Droid;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        public Color(int argb) { this.argb = argb; }

        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        public Color(int r, int g, int b, int a) { argb = (a << 24) | (r << 16) | (g << 8) | b; }

        public int ToArgb() => argb;

        public byte A => (byte)(argb >> 24);

        public byte R => (byte)(argb >> 16);

        public byte G => (byte)(argb >> 8);

        public byte B => (byte)argb;

        public static implicit operator int(Color color) => color.argb;

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        public static Color Red => new Color(unchecked((int)0xFFFF0000));

        public static Color Green => new Color(unchecked((int)0xFF00FF00));

        public static Color Gray => new Color(unchecked((int)0xFF888888));

        public static Color Transparent => new Color(0);

        // "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB".
        public static int ParseColor(string colorString)
        {
            // Android accepts only #RRGGBB, #AARRGGBB and a few color names, but this stub also
            // takes the 3- and 4-digit short forms and a missing '#'. Names such as "red" fail
            // here with a FormatException from Convert.ToUInt32.
            var hex = colorString.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
                hex = string.Concat(Array.ConvertAll(hex.ToCharArray(), c => new string(c, 2)));
            var value = Convert.ToUInt32(hex, 16);
            if (hex.Length == 6)
                value |= 0xFF000000;
            return unchecked((int)value);
        }

        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        Bitmap(int width, int height) { Width = width; Height = height; }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // Android throws IllegalArgumentException for this case, but this stub throws
            // IllegalStateException.
            if (width <= 0 || height <= 0)
                throw new Java.Lang.IllegalStateException("width and height must be > 0");
            return new Bitmap(width, height);
        }

        // Writes the bitmap (transparent pixels: nothing is drawn on this device) as a PNG.
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored, so a Jpeg request still gets PNG bytes, while
            // Android encodes JPEG at the given quality.
            var raw = new MemoryStream();
            var row = new byte[1 + Width * 4];
            for (int y = 0; y < Height; y++)
                raw.Write(row, 0, row.Length);
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
                raw.WriteTo(z);
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            Put(header, 0, Width);
            Put(header, 4, Height);
            header[8] = 8;
            header[9] = 6;
            Chunk(stream, "IHDR", header);
            Chunk(stream, "IDAT", data.ToArray());
            Chunk(stream, "IEND", new byte[0]);
            return true;
        }

        static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            Put(len, 0, data.Length);
            s.Write(len, 0, 4);
            var body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            Put(len, 0, unchecked((int)~crc));
            s.Write(len, 0, 4);
        }

        public sealed class Config : Java.Lang.Object
        {
            Config() { }

            public static Config Argb8888 { get; } = new Config();

            public static Config Rgb565 { get; } = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            CompressFormat() { }

            public static CompressFormat Png { get; } = new CompressFormat();

            public static CompressFormat Jpeg { get; } = new CompressFormat();
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }

        internal Bitmap Bitmap { get; }

        public int Width => Bitmap.Width;

        public int Height => Bitmap.Height;
    }

}

namespace Android.Graphics.Drawables
{
    // A drawable: an image resource, a bitmap, a url loaded into an image view, or a color.
    public class Drawable : Java.Lang.Object
    {
        internal string Source { get; set; }

        public virtual int IntrinsicWidth { get; internal set; } = -1;

        public virtual int IntrinsicHeight { get; internal set; } = -1;

        /// <summary>
        /// The bounds are dropped here, unlike Android, where the drawable keeps them as its Bounds
        /// and draws within them.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom) { }

        // Nothing is painted on this device: the canvas stays as it was.
        public virtual void Draw(Android.Graphics.Canvas canvas) { }

        // A drawable resource; a PNG file gives its size from its header.
        internal static Drawable FromResource(int id)
        {
            var name = AppResources.NameOf(id);
            if (name == null)
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            var d = new Drawable { Source = "@" + name };
            var file = AppResources.FileOf(id);
            if (file != null && file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) && new FileInfo(file).Length >= 24)
            {
                var head = new byte[24];
                using (var f = File.OpenRead(file))
                    f.ReadExactly(head, 0, 24);
                d.IntrinsicWidth = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
                d.IntrinsicHeight = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
            }
            return d;
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Graphics.Bitmap bitmap)
        {
            Bitmap = bitmap;
            Source = "bitmap " + bitmap.Width + "x" + bitmap.Height;
            IntrinsicWidth = bitmap.Width;
            IntrinsicHeight = bitmap.Height;
        }

        public Android.Graphics.Bitmap Bitmap { get; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Android.Graphics.Color color) { Color = color; Source = color.ToString(); }

        public Android.Graphics.Color Color { get; }
    }
}
