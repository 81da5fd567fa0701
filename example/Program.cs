// Starts the game's first scene: does the engine's part for the loading scene (build index 0), the
// switch to the home scene and the home scene's title voice, and prints what happens on game time.
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Remembers, for each watched armature or audio source, what it showed at the last check, so a
    /// change is printed once and not on every frame.
    /// </summary>
    static readonly Dictionary<object, object> seen = new Dictionary<object, object>();

    static void Main()
    {
        List<string> scenes = new List<string> { "Load", "Home" };
        // The build list gives Load index 0 and Home index 1, then one scene per song; the "00"
        // format pads the number, so song 1 becomes EG01.
        for (int i = 1; i <= EG_Congfigs.songCount; i++) { scenes.Add("EG" + i.ToString("00")); }
        Host.SetBuildList(scenes.ToArray());

        string[] sounds = { "JYLY/Audios/Load/TakeOut", "JYLY/Audios/Dog/Dog_Sound_heihei", "JYLY/Audios/Load/ThrowOut",
            "JYLY/Audios/Load/CrystalBreak", "JYLY/Audios/Load/TittleAppear", "JYLY/Audios/Load/Tittle" };
        // Each clip takes its name from the last path segment, so "JYLY/Audios/Load/TakeOut" gives
        // a one-second clip named TakeOut.
        foreach (string path in sounds) { Host.PutResource(path, Blank(path.Substring(path.LastIndexOf('/') + 1), 1f)); }

        LoadHome load = new GameObject("LoadHome").AddComponent<LoadHome>();
        load.home = "Home";
        load.barGrowSpeed = 0.5f;
        load.dbDog = Armature("Dog", "dog", 6f);
        load.dbTittle = Armature("Tittle", "text", 2f);
        load.bar = new GameObject("Bar").AddComponent<Image>();
        load.bar.fillAmount = 0;

        EG_Home_Tittle title = null;
        // Each loaded scene gets a new title voice object; title stays null until some scene has
        // loaded, which the last line of Main reads.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Print("scene '" + scene.name + "' (build index " + scene.buildIndex + ") is active");
            title = new GameObject("Tittle voice").AddComponent<EG_Home_Tittle>();
            title.audioTittle = new[] { Blank("Title1", 1.5f), Blank("Title2", 2f) };
        };

        Print("scene '" + SceneManager.GetActiveScene().name + "' starts");
        int tenths = 0;
        // Steps frames while the loading scene is active, with 60 seconds of game time as a limit
        // so that a load that never ends still stops.
        while (SceneManager.GetActiveScene().buildIndex == 0 && Time.time < 60)
        {
            Host.Step();
            Watch(load.dbDog, load.dbTittle);
            // Prints each time the fill reaches the next tenth, and the small tolerances absorb
            // float drift: with tenths at 2 and fill at 0.3, 0.3 passes 0.2999, tenths becomes
            // (int)(3.001) = 3, and the next print waits for 0.4.
            if (load.bar.fillAmount >= (tenths + 1) / 10f - 1e-4f)
            {
                tenths = (int)(load.bar.fillAmount * 10 + 1e-3f);
                Print("bar " + load.bar.fillAmount.ToString("0.00"));
            }
        }
        // Keeps stepping for four more seconds after the switch, so the home scene's title voice
        // has time to play.
        float end = Time.time + 4;
        while (Time.time < end) { Host.Step(); Watch(); }
        Print(title == null ? "the home scene never came" : "done");
    }

    static AudioClip Blank(string name, float seconds)
    {
        // A mono clip at 44100 Hz whose sample count sets its length: 1.5 seconds gives 66150
        // samples.
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    static UnityArmatureComponent Armature(string name, string animation, float length)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        UnityArmatureComponent armature = go.AddComponent<UnityArmatureComponent>();
        // The armature's data name is the lower-cased object name, so "Dog" gives "dog"; it has no
        // slots and one animation of the given length.
        armature.LoadData(name.ToLower(), new string[0], (animation, length));
        return armature;
    }

    /// <summary>Prints each animation and each sound as it starts.</summary>
    static void Watch(params UnityArmatureComponent[] armatures)
    {
        foreach (UnityArmatureComponent armature in armatures)
        {
            AnimationState state = armature.animation.lastAnimationState;
            // Only the latest animation state is checked, and because Changed compares references,
            // a fresh Play of the same animation prints again.
            if (state != null && Changed(armature, state)) { Print(armature.name + " plays \"" + state.name + "\""); }
        }
        foreach (AudioSource source in AudioPlayer.GetInstance().GetComponents<AudioSource>())
        {
            // A source that is not playing counts as null, so if it later plays the same clip
            // again, that start is printed too.
            object playing = source.isPlaying ? source.clip : null;
            if (Changed(source, playing) && playing != null)
            {
                Print("sound " + source.clip.name + " starts, volume " + source.volume);
            }
        }
    }

    static bool Changed(object key, object value)
    {
        object last;
        // A key that has not been seen yet counts as changed; != on two object values compares
        // references.
        bool changed = !seen.TryGetValue(key, out last) || last != value;
        seen[key] = value;
        return changed;
    }

    static void Print(string text)
    {
        // The time is padded to six characters, so 3.5 seconds prints as "  3.50 s  ".
        System.Console.WriteLine(Time.time.ToString("0.00").PadLeft(6) + " s  " + text);
    }
}
