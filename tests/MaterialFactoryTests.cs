/*
 * Checks that MaterialFactory caches one material per shader, names it "PostFX - " plus the shader
 * path's last part and marks it DontSave. Dispose destroys them all, and an unknown shader throws.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class MaterialFactoryTests : GameTest
{
    [Fact]
    public void OneNamedMaterialPerShaderDestroyedOnDispose()
    {
        MaterialFactory f = new MaterialFactory();
        Material bloom = f.Get("Hidden/Post FX/Bloom");
        Material standard = f.Get("Standard");
        Assert.Same(bloom, f.Get("Hidden/Post FX/Bloom"));
        Assert.Equal(("PostFX - Bloom", "PostFX - Standard", HideFlags.DontSave), (bloom.name, standard.name, bloom.hideFlags));
        Assert.Equal("Hidden/Post FX/Bloom", bloom.shader.name);

        f.Dispose();
        // Unity destroys objects at the end of the frame, so they compare equal to null only after
        // a frame has run.
        Engine.Frame();
        Assert.True(bloom == null && standard == null);
        Assert.NotSame(bloom, f.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void UnknownShaderThrows()
    {
        var e = Assert.Throws<ArgumentException>(() => new MaterialFactory().Get("Hidden/Nope"));
        Assert.Equal("Shader not found (Hidden/Nope)", e.Message);
    }
}
