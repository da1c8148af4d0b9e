/*
 * Resamples a texture in place by bilinear interpolation. Each new pixel's position is mapped back
 * into the old grid and blended from the two nearest old rows and columns, and then the texture is
 * resized, refilled and uploaded.
 */
using System;
using UnityEngine;

namespace Utility
{
    // Scales a texture in place to a new size, each new pixel blended from the four nearest old ones
    // (ImagePicker brings a downloaded photo to 128 x 128 before it saves it as PNG).
    public class TextureScale
    {
        public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
        {
            int oldWidth = tex.width;
            int oldHeight = tex.height;
            Color[] oldPixels = tex.GetPixels();
            Color[] newPixels = new Color[newWidth * newHeight];
            // With an empty old texture the new pixels stay the default transparent black.
            if (oldWidth > 0 && oldHeight > 0)
            {
                // (old - 1) / (new - 1) maps the first and last pixels onto the old corners: 256
                // to 128 gives 255/127, so x 127 lands on 255 and x1 is clamped there; a size of 1
                // samples only row or column 0.
                float ratioX = newWidth > 1 ? (oldWidth - 1f) / (newWidth - 1f) : 0f;
                float ratioY = newHeight > 1 ? (oldHeight - 1f) / (newHeight - 1f) : 0f;
                for (int y = 0; y < newHeight; y++)
                {
                    float fy = y * ratioY;
                    int y0 = (int)Mathf.Floor(fy);
                    int y1 = Math.Min(y0 + 1, oldHeight - 1);
                    float ty = fy - y0;
                    for (int x = 0; x < newWidth; x++)
                    {
                        float fx = x * ratioX;
                        int x0 = (int)Mathf.Floor(fx);
                        int x1 = Math.Min(x0 + 1, oldWidth - 1);
                        float tx = fx - x0;
                        Color bottom = Color.Lerp(oldPixels[y0 * oldWidth + x0], oldPixels[y0 * oldWidth + x1], tx);
                        Color top = Color.Lerp(oldPixels[y1 * oldWidth + x0], oldPixels[y1 * oldWidth + x1], tx);
                        newPixels[y * newWidth + x] = Color.Lerp(bottom, top, ty);
                    }
                }
            }
            // The old pixels were read before Resize, which does not keep the contents; Apply
            // sends the new pixels to the GPU.
            tex.Resize(newWidth, newHeight);
            tex.SetPixels(newPixels);
            tex.Apply();
        }
    }
}
