using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

// Drives the example's player as its commands do, and fails a test whose scripts printed an exception.
public abstract class Play : IDisposable
{
    protected readonly Player player = new Player();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        // A fresh program has no tweens left over from an earlier test's scenes.
        DG.Tweening.DOTween.tweens.Clear();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.False(output.ToString().Contains("Exception"), output.ToString());
    }

    // Runs command lines and returns what they printed.
    protected string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var line in lines) player.Run(line);
        return output.ToString().Substring(start);
    }

    protected GameObject Obj(string name) => player.Find(name);
    protected T Get<T>(string name) => player.Find(name).GetComponent<T>();
    protected string Text(string name) => Get<TMP_Text>(name).text;
    protected string Material(string name) => Get<MeshRenderer>(name).material.name;

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");
}
