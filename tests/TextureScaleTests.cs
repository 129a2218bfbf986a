/*
 * Scales a two-by-two texture to four-by-four in place and checks the interpolated pixels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TextureScaleTests : GameTest
{
    [Fact]
    public void BilinearInterpolatesBetweenPixels()
    {
        Texture2D tex = new Texture2D(2, 2);
        tex.SetPixels(new[] { Color.black, Color.white, Color.white, Color.white });
        TextureScale.Bilinear(tex, 4, 4);
        Assert.Equal((4, 4), (tex.width, tex.height));
        // Green runs 0, .5, 1, 1 along the black pixel's row and .5, .75 below it; every other
        // pixel stays 1.
        Assert.Equal(new[] { 0, .5f, 1, 1, .5f, .75f, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, tex.GetPixels().Select(c => c.g));
        Assert.All(tex.GetPixels(), c => Assert.Equal(1, c.a));
    }
}
