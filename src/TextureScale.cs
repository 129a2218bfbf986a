/*
 * Resamples a texture to a new size by bilinear filtering, reading every old pixel before the
 * texture is resized and then writing the blended pixels back into the same object.
 */
using UnityEngine;

public static class TextureScale {

    /// <summary>
    /// Resizes tex in place; each new pixel is blended from the four old pixels nearest to it.
    /// </summary>
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] oldColors = tex.GetPixels();
        int oldWidth = tex.width;
        int oldHeight = tex.height;
        Color[] newColors = new Color[newWidth * newHeight];
        float ratioX = (float)oldWidth / newWidth;
        float ratioY = (float)oldHeight / newHeight;

        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ratioY;
            int y0 = (int)fy;
            int y1 = y0 + 1 < oldHeight ? y0 + 1 : y0;
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * ratioX;
                int x0 = (int)fx;
                // At the right and top edges the neighbour is clamped, so the edge pixel is
                // reused: scaling 2 pixels up to 4 gives ratioX 0.5, and x = 3 yields fx 1.5, x0 1
                // and x1 1.
                int x1 = x0 + 1 < oldWidth ? x0 + 1 : x0;
                Color bottom = Color.Lerp(oldColors[y0 * oldWidth + x0], oldColors[y0 * oldWidth + x1], fx - x0);
                Color top = Color.Lerp(oldColors[y1 * oldWidth + x0], oldColors[y1 * oldWidth + x1], fx - x0);
                newColors[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
            }
        }

        // The old pixels must already be read because Resize discards the texture's contents.
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(newColors);
        tex.Apply();
    }
}
