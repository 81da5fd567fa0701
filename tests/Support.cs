using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine and a seeded Random, and small scene-building helpers.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly Dictionary<AudioSource, AudioClip> playing = new Dictionary<AudioSource, AudioClip>();

    /// <summary>Every sound started so far, watched frame by frame through Run.</summary>
    protected readonly List<(float time, AudioClip clip, float volume)> sounds = new List<(float, AudioClip, float)>();

    protected GameTest()
    {
        Host.Reset();
        Probe.made.Clear();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() { Host.Reset(); }

    protected static T Make<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    protected static Transform Obj(string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector2(x, y);
        return go.transform;
    }

    protected static T Add<T>(Component to) where T : Component { return to.gameObject.AddComponent<T>(); }

    protected static UnityArmatureComponent Armature(Component on, params (string, float)[] animations)
    {
        UnityArmatureComponent armature = on.gameObject.AddComponent<UnityArmatureComponent>();
        armature.LoadData(on.name, new[] { "slot" }, animations);
        return armature;
    }

    /// <summary>An armature whose animations all last half a second.</summary>
    protected static UnityArmatureComponent Bones(Component on, params string[] animations)
    {
        return Armature(on, animations.Select(a => (a, 0.5f)).ToArray());
    }

    protected static AudioClip Clip(float seconds = 1, string name = "clip")
    {
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    protected static Sprite Sprite(string name = "sprite")
    {
        return UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
    }

    protected static ClothDataScriptable Cloth(string slotName)
    {
        ClothDataScriptable cloth = ScriptableObject.CreateInstance<ClothDataScriptable>();
        cloth.slotName = slotName;
        cloth.texture = new Texture2D(4, 4);
        return cloth;
    }

    protected static void Tap(Component target)
    {
        Host.Press(target.gameObject, target.transform.position);
        Host.Release();
    }

    /// <summary>Presses at the object, drags to the point over a number of frames, then releases.</summary>
    protected void Drag(Component target, Vector2 to, int frames = 10)
    {
        Vector2 from = target.transform.position;
        Host.Press(target.gameObject, from);
        for (int i = 1; i <= frames; i++)
        {
            Host.DragTo(Vector2.Lerp(from, to, (float)i / frames));
            Run(0.02f);
        }
        Host.Release();
    }

    /// <summary>Runs frames for a span of game time, noting each sound as it starts.</summary>
    protected void Run(float seconds, Action eachFrame = null)
    {
        double end = Time.time + seconds - 1e-4;
        while (Time.time < end)
        {
            Host.Step();
            foreach (AudioSource source in AudioPlayer.GetInstance().GetComponents<AudioSource>())
            {
                AudioClip clip = source.isPlaying ? source.clip : null;
                AudioClip last;
                playing.TryGetValue(source, out last);
                if (clip != null && clip != last) { sounds.Add((Time.time, clip, source.volume)); }
                playing[source] = clip;
            }
            if (eachFrame != null) { eachFrame(); }
        }
    }

    /// <summary>Where the object is, within the engine's own tolerance.</summary>
    protected static void At(Vector2 expected, Component target)
    {
        Assert.True(expected == (Vector2)target.transform.position, target.name + " is at " + target.transform.position + ", not " + expected);
    }

    protected static string Animation(UnityArmatureComponent armature) { return armature.animation.lastAnimationName; }

    /// <summary>What the game logs while the action runs.</summary>
    protected static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}

/// <summary>Put on a prefab, it tells the test of each clone that Instantiate makes.</summary>
public class Probe : MonoBehaviour
{
    public static readonly List<Probe> made = new List<Probe>();

    void Awake() { made.Add(this); }
}
