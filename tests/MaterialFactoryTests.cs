/*
 * Checks that MaterialFactory keeps one named material per shader, throws for a shader it can't
 * find, and after Dispose destroys them and makes fresh ones; tests run one at a time because they
 * share static state.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MaterialFactoryTests
{
    [Fact]
    public void GetCachesOneMaterialPerShaderAndDisposeDestroysThem()
    {
        // Constructing the shader lets Shader.Find, and so Get, see it.
        new Shader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();

        Material bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));

        factory.Dispose();
        Assert.True(bloom == null);
        Material again = factory.Get("Hidden/Post FX/Bloom");
        Assert.NotSame(bloom, again);
        Assert.True(again != null);
    }
}
