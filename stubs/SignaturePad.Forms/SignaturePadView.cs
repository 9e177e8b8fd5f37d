// Stand-in for SignaturePad.Forms' SignaturePadView: a view that records the strokes drawn on it
// (the host's touch adds them through AddStroke) and gives them back as a PNG picture.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat { Png, Jpeg }

    public class SignaturePadView : Grid
    {
        readonly List<Point[]> strokes = new List<Point[]>();

        public Color StrokeColor { get; set; } = Color.Black;
        public float StrokeWidth { get; set; } = 2;
        public Color SignatureLineColor { get; set; }
        public double SignatureLineHeight { get; set; }
        public double SignatureLineThickness { get; set; }
        public Color PromptTextColor { get; set; }
        public Color CaptionTextColor { get; set; }
        public Color ClearTextColor { get; set; }
        public ImageSource BackgroundImage { get; set; }
        public ImageSource BackgroundImageSource { get; set; }
        public ICommand StrokeCompletedCommand { get; set; }

        public event EventHandler StrokeCompleted;
        public event EventHandler SignatureChanged;

        public IEnumerable<IEnumerable<Point>> Strokes => strokes;
        public bool IsBlank => strokes.Count == 0;

        /// <summary>One finished stroke (finger down, moves, finger up).</summary>
        public void AddStroke(IEnumerable<Point> points)
        {
            strokes.Add(points.ToArray());
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
            if (StrokeCompletedCommand?.CanExecute(null) == true)
                StrokeCompletedCommand.Execute(null);
            SignatureChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            strokes.Clear();
            SignatureChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The strokes as a picture; null when nothing is drawn. Cropped to the strokes (plus the
        /// stroke width) or, uncropped, from the pad's origin.</summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            if (format != SignatureImageFormat.Png)
                throw new NotSupportedException("Only PNG is written.");
            if (IsBlank)
                return Task.FromResult<Stream>(null);
            var all = strokes.SelectMany(s => s).ToList();
            double pad = Math.Ceiling(StrokeWidth);
            double left = shouldCrop ? all.Min(p => p.X) - pad : 0, top = shouldCrop ? all.Min(p => p.Y) - pad : 0;
            int width = (int)Math.Ceiling(all.Max(p => p.X) + pad - left) + 1, height = (int)Math.Ceiling(all.Max(p => p.Y) + pad - top) + 1;
            var back = BackgroundColor.IsDefault ? Color.Transparent : BackgroundColor;
            var pixels = new uint[width * height];
            Array.Fill(pixels, Rgba(back));
            uint ink = Rgba(StrokeColor);
            double r = Math.Max(StrokeWidth / 2.0, 0.5);
            foreach (var s in strokes)
                for (int i = 0; i < s.Length; i++)
                {
                    var a = s[i]; var b = s[Math.Min(i + 1, s.Length - 1)];
                    int steps = (int)Math.Ceiling(Math.Max(Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y)) * 2) + 1;
                    for (int k = 0; k <= steps; k++)
                    {
                        double cx = a.X + (b.X - a.X) * k / steps - left, cy = a.Y + (b.Y - a.Y) * k / steps - top;
                        for (int y = (int)(cy - r); y <= (int)(cy + r); y++)
                            for (int x = (int)(cx - r); x <= (int)(cx + r); x++)
                                if (x >= 0 && y >= 0 && x < width && y < height && (x - cx) * (x - cx) + (y - cy) * (y - cy) <= r * r)
                                    pixels[y * width + x] = ink;
                    }
                }
            return Task.FromResult<Stream>(new MemoryStream(Png(pixels, width, height)));
        }

        static uint Rgba(Color c) => (uint)(c.R * 255) << 24 | (uint)(c.G * 255) << 16 | (uint)(c.B * 255) << 8 | (uint)(c.A * 255);

        /// <summary>A PNG file: 8-bit RGBA rows, no filter, zlib-compressed.</summary>
        static byte[] Png(uint[] pixels, int width, int height)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        uint p = pixels[y * width + x];
                        z.Write(new[] { (byte)(p >> 24), (byte)(p >> 16), (byte)(p >> 8), (byte)p });
                    }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width); BigEndian(header, 4, (uint)height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            png.Write(head); png.Write(data); png.Write(tail);
        }

        static void BigEndian(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24); buffer[at + 1] = (byte)(value >> 16); buffer[at + 2] = (byte)(value >> 8); buffer[at + 3] = (byte)value;
        }
    }
}
