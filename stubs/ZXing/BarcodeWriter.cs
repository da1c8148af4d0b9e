// Stand-in for the Unity flavour of ZXing.Net's non-generic BarcodeWriter (the real package ZXing.Net
// has only the generic writers on .NET): it hands the encoding on to ZXing.Net's BarcodeWriter<T>
// (Format, Options, Write(string)) and renders the BitMatrix into Color32[] the way a Unity Texture2D
// takes its pixels (SetPixels32: row 0 at the bottom), black modules on white.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }

    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32 Foreground = new Color32(0, 0, 0, 255);
        public Color32 Background = new Color32(255, 255, 255, 255);

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            Color32[] pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int row = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                {
                    pixels[row + x] = matrix[x, y] ? Foreground : Background;
                }
            }
            return pixels;
        }
    }
}
