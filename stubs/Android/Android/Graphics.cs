// Stand-in for Android.Graphics (Mono.Android): colours, shaders, paint, canvas, bitmaps.
// Nothing is drawn on this host; the objects keep what they are given.
using System;
using System.IO;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { ToArgb = argb; }
        public Color(byte r, byte g, byte b, byte a) { ToArgb = (a << 24) | (r << 16) | (g << 8) | b; }

        public int ToArgb { get; }
        public byte A => (byte)(ToArgb >> 24);
        public byte R => (byte)(ToArgb >> 16);
        public byte G => (byte)(ToArgb >> 8);
        public byte B => (byte)ToArgb;

        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Transparent => new Color(0);

        public static implicit operator int(Color c) => c.ToArgb;
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode { Clamp, Repeat, Mirror }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
        {
            X0 = x0; Y0 = y0; X1 = x1; Y1 = y1; Color0 = color0; Color1 = color1; Tile = tile;
        }
        public float X0 { get; } public float Y0 { get; } public float X1 { get; } public float Y1 { get; }
        public Color Color0 { get; } public Color Color1 { get; }
        public TileMode Tile { get; }
    }

    public class Paint : Java.Lang.Object
    {
        public Shader Shader { get; private set; }
        public Shader SetShader(Shader shader) { Shader = shader; return shader; }
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Left { get; } public float Top { get; } public float Right { get; } public float Bottom { get; }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(int width, int height) { Width = width; Height = height; }
        public int Width { get; }
        public int Height { get; }
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
    }

    /// <summary>A decoded picture. No decoder on this host creates one (see MediaMetadataRetriever).</summary>
    public class Bitmap : Java.Lang.Object
    {
        Bitmap() { }

        public enum CompressFormat { Jpeg, Png, Webp }

        public bool Compress(CompressFormat format, int quality, Stream stream)
            => throw new NotSupportedException("No bitmap codec on this host.");
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public int ResourceId { get; set; }
    }
}
