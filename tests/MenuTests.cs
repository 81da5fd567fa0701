/*
 * Checks the loading scene, the home and song-select menus, the in-song bar, the dancing dog and
 * the shared audio player. Each test builds its component by hand, runs simulated time and asserts
 * on animations, scene switches and the sounds heard. Tests that load scenes register them with
 * BuildList first. The loading-scene tests also register one clip for each entry of loadSounds.
 * Scene-switch times are taken from SceneManager.sceneLoaded.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using DragonBones;
using SocialPlatforms;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Resource paths the loading scene plays, listed in the order they are expected to be heard.
    /// </summary>
    static readonly string[] loadSounds = { "JYLY/Audios/Load/TakeOut", "JYLY/Audios/Dog/Dog_Sound_heihei",
        "JYLY/Audios/Load/ThrowOut", "JYLY/Audios/Load/CrystalBreak", "JYLY/Audios/Load/TittleAppear", "JYLY/Audios/Load/Tittle" };

    static void BuildList()
    {
        // Build indices follow this order: Load is 0, Home is 1, and EG01 to EG10 are 2 to 11.
        Host.SetBuildList("Load", "Home", "EG01", "EG02", "EG03", "EG04", "EG05", "EG06", "EG07", "EG08", "EG09", "EG10");
    }

    LoadHome LoadingScene(float barGrowSpeed)
    {
        BuildList();
        // Each clip lasts 0.5 s and is named after its path, so the names of the heard sounds can
        // be compared with loadSounds.
        foreach (string path in loadSounds) { Host.PutResource(path, Clip(0.5f, path)); }
        LoadHome load = Make<LoadHome>();
        load.home = "Home";
        load.barGrowSpeed = barGrowSpeed;
        load.dbDog = Armature(Obj("dog"), ("dog", 4f));
        load.dbTittle = Armature(Obj("title"), ("text", 1f));
        // Dog and title start hidden; the test watches for the title to start its text animation
        // and for the dog to be hidden again.
        load.dbDog.gameObject.SetActive(false);
        load.dbTittle.gameObject.SetActive(false);
        load.bar = Make<Image>();
        load.bar.fillAmount = 0;
        return load;
    }

    [Fact]
    public void LoadingPlaysTheIntroAndSwitchesToHomeOnlyOnceTheBarIsFull()
    {
        LoadHome load = LoadingScene(0.125f);
        float titleAt = -1, switchedAt = -1, dogDoneAt = -1, barAt1s = -1;
        SceneManager.sceneLoaded += (scene, mode) => switchedAt = Time.time;
        Run(12, () =>
        {
            if (titleAt < 0 && Animation(load.dbTittle) == "text") { titleAt = Time.time; }
            // The dog counts as done only once it is hidden after the title has started, not while
            // it is still hidden at the very start.
            if (dogDoneAt < 0 && load.dbDog != null && !load.dbDog.gameObject.activeSelf && titleAt > 0) { dogDoneAt = Time.time; }
            // Time steps are expected to land within 0.001 of 1 s, so the bar is sampled there.
            if (Mathf.Abs(Time.time - 1) < 0.001f) { barAt1s = load.bar.fillAmount; }
        });

        Assert.Equal(3.22f, titleAt, 0.03f);
        Assert.Equal(4.02f, dogDoneAt, 0.03f);
        // Growing at 0.125 a second for 1 s gives 0.125.
        Assert.Equal(0.125f, barAt1s, 0.005f);
        // At 0.125 a second the bar is full at 8 s, long after both animations.
        Assert.Equal(8.05f, switchedAt, 0.05f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        // Start time expected for each loadSounds clip; the loop below shifts each one by 0.02 s.
        float[] expected = { 2.2f, 3.5f, 4.5f, 5f, 5.2f, 5.2f };
        Assert.Equal(loadSounds, sounds.Select(s => s.clip.name).ToArray());
        for (int i = 0; i < expected.Length; i++) { Assert.Equal(expected[i] + 0.02f, sounds[i].time, 0.03f); }
    }

    [Fact]
    public void TheBarWaitsForTheLoadAndTheSwitchWaitsForTheAnimations()
    {
        // At a bar speed of 5 a second the switch comes at about 4.24 s, just after the dog is
        // done, instead of at 8 s as in the slower test.
        LoadHome load = LoadingScene(5f);
        float switchedAt = -1;
        SceneManager.sceneLoaded += (scene, mode) => switchedAt = Time.time;
        Run(1);
        // The load reaches 0.45 at 1 s: a bar free to grow at 5 a second is held near it.
        Assert.InRange(load.bar.fillAmount, 0.4f, 0.56f);
        Run(7);
        Assert.Equal(4.24f, switchedAt, 0.03f);
    }

    [Fact]
    public void HomeTitlePlaysItsClipsOneAfterAnotherAtHalfVolume()
    {
        // Clip a lasts 1 s, so b starting 1 s after a means the clips play back to back; both are
        // expected at volume 0.5.
        EG_Home_Tittle title = Make<EG_Home_Tittle>();
        title.audioTittle = new[] { Clip(1, "a"), Clip(2, "b") };
        Run(4);
        Assert.Equal(new[] { "a", "b" }, sounds.Select(s => s.clip.name));
        Assert.Equal(1f, sounds[1].time - sounds[0].time, 0.03f);
        Assert.All(sounds, s => Assert.Equal(0.5f, s.volume));
    }

    Extend_ScrollViewAppsItem AppItem(string iconFile)
    {
        string folder = Path.Combine(Path.GetTempPath(), "icons-" + System.Guid.NewGuid());
        Directory.CreateDirectory(folder);
        byte[] png = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
            0, 0, 0, 48, 0, 0, 0, 32 }.CopyTo(png, 0);
        // Writes a 33-byte icon.png into a new temporary folder and sets that folder in the static
        // icon path, which every item built afterwards uses.
        File.WriteAllBytes(Path.Combine(folder, "icon.png"), png);
        Extend_AppsConfig.iconPrefabPath = folder;

        Extend_ScrollViewAppsItem item = Make<Extend_ScrollViewAppsItem>();
        // The item is made inactive before Init, and the tests expect it to stay inactive until
        // its icon has loaded.
        item.gameObject.SetActive(false);
        item.imageIcon = Make<Image>();
        item.imageDownload = Make<Image>();
        item.imageDownloaded = Make<Image>();
        item.audioClick = Clip();
        Extend_App app = new Extend_App { icon = "https://apps.test/icons/" + iconFile, storeUrl = "market://details?id=app" };
        item.Init(ref app);
        return item;
    }

    [Fact]
    public void PromotedAppShowsOneBadgeLoadsItsIconThenOpensTheStore()
    {
        Extend_ScrollViewAppsItem item = AppItem("icon.png");
        // Before any time passes only the download badge shows and the item is hidden; 0.1 s later
        // the icon sprite has a 48-pixel-wide texture and the item is shown.
        Assert.True(item.imageDownload.enabled);
        Assert.False(item.imageDownloaded.enabled);
        Assert.False(item.gameObject.activeSelf);
        Run(0.1f);
        Assert.Equal(48, item.imageIcon.sprite.texture.width);
        Assert.True(item.gameObject.activeSelf);

        // Pressing the item logs an OpenURL line with the store link and plays the click clip
        // once.
        string log = Log(() => item.OnButtonDown());
        Run(0.1f);
        Assert.Contains("OpenURL market://details?id=app", log);
        Assert.Equal(item.audioClick, sounds.Single().clip);

        // Getting focus back turns the download badge on again.
        item.imageDownload.enabled = false;
        item.gameObject.SendMessage("OnApplicationFocus", true);
        Assert.True(item.imageDownload.enabled);
    }

    [Fact]
    public void PromotedAppWithoutItsIconStaysHidden()
    {
        string log = Log(() =>
        {
            // An icon URL naming a file that is not in the folder gives no sprite, keeps the item
            // hidden and logs an unsuccessful request.
            Extend_ScrollViewAppsItem item = AppItem("missing.png");
            Run(0.1f);
            Assert.False(item.gameObject.activeSelf);
            Assert.Null(item.imageIcon.sprite);
        });
        Assert.Contains("unsuccessful request", log);
    }

    EG_Select_Dog SelectDog()
    {
        EG_Select_Dog dog = Make<EG_Select_Dog>();
        dog.dragonbone = Armature(dog, ("0", 1), ("talk2", 1), ("wave", 0.5f));
        dog.idleAnimations = new[] { "wave" };
        dog.clothes = new[] { Cloth("slot"), Cloth("nothing") };
        dog.audioInteract = Clip(1.5f, "hello");
        return dog;
    }

    [Fact]
    public void SelectDogDressesIdlesWithExtrasAndTalksOnATap()
    {
        EG_Select_Dog dog = SelectDog();
        Run(0.02f);
        // After one frame the first cloth's texture is shown in slot and the base idle 0 is
        // playing.
        Assert.Equal(dog.clothes[0].texture, dog.dragonbone.armature.GetSlot("slot").GetDisplay(0));
        Assert.Equal("0", Animation(dog.dragonbone));
        float extraAt = -1;
        // The first extra idle, wave, is expected between 5 and 8.05 s.
        Run(9, () => { if (extraAt < 0 && Animation(dog.dragonbone) == "wave") { extraAt = Time.time; } });
        Assert.InRange(extraAt, 5, 8.05f);

        Tap(dog);
        Run(0.5f);
        // The dog is tapped twice, 0.5 s apart, but the hello clip is heard only once; 1.6 s after
        // the first tap, past the 1.5 s clip, it is back on 0.
        Tap(dog);
        Run(0.5f);
        Assert.Equal("talk2", Animation(dog.dragonbone));
        Assert.Single(sounds);
        Run(0.6f);
        Assert.Equal("0", Animation(dog.dragonbone));
    }

    [Fact]
    public void ChoosingASongSaysItsNameThenLoadsItsSceneOnce()
    {
        BuildList();
        EG_Select_UISongs songs = Make<EG_Select_UISongs>();
        songs.dog = SelectDog();
        EG_Select_UISongItem first = Add<EG_Select_UISongItem>(songs), second = Make<EG_Select_UISongItem>();
        first.songs = second.songs = songs;
        first.sceneName = "EG03";
        second.sceneName = "EG05";
        first.audioSongName = Clip(1, "song3");
        second.audioSongName = Clip(1, "song5");
        Run(0.02f);

        // Only the first press counts: the dog talks at once, Load is active by 0.9 s and EG03 by
        // 1.1 s, and song3 is the only sound.
        first.OnButtonDown();
        second.OnButtonDown();
        Assert.Equal("talk2", Animation(songs.dog.dragonbone));
        Run(0.9f);
        Assert.Equal("Load", SceneManager.GetActiveScene().name);
        Run(0.2f);
        Assert.Equal("EG03", SceneManager.GetActiveScene().name);
        Assert.Equal("song3", sounds.Single().clip.name);
    }

    EG_UI SongBar(int scene)
    {
        BuildList();
        // The song scene is loaded by build index first, so previous and next on the bar work from
        // that index.
        SceneManager.LoadScene(scene);
        Host.Step();
        EG_UI ui = Make<EG_UI>();
        ui.backScene = "Home";
        ui.audioClick = Clip(0.5f, "click");
        return ui;
    }

    [Fact]
    public void SongBarBackLoadsTheBackSceneAfterTheClick()
    {
        EG_UI ui = SongBar(4);
        int backs = 0;
        ui.OnBack.AddListener(() => backs++);
        // Back is pressed, then next: only back takes effect, after the 0.5 s click, with one
        // OnBack call and one click sound.
        ui.OnBackDown();
        ui.OnNextDown();
        Run(0.4f);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Run(0.2f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(1, backs);
        Assert.Equal("click", sounds.Single().clip.name);
    }

    /// <summary>
    /// From EG01 (index 2) previous wraps to EG10 (11), and from EG10 next wraps to EG01, so Load
    /// and Home are never reached.
    /// </summary>
    [Theory]
    [InlineData(2, false, 11)]
    [InlineData(11, true, 2)]
    public void SongBarWrapsWithinTheSongs(int from, bool next, int to)
    {
        EG_UI ui = SongBar(from);
        if (next) { ui.OnNextDown(); } else { ui.OnPreDown(); }
        Run(0.6f);
        Assert.Equal(to, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SongBarRetryFreesTheBarAndEscapeGoesBack()
    {
        EG_UI ui = SongBar(3);
        // After retry, Escape still leads back to Home; each action gives one click, two sounds in
        // all.
        ui.OnRedoDown();
        Run(0.6f);
        Host.PressKey(KeyCode.Escape);
        Run(0.6f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(2, sounds.Count);
    }

    DancingDog DancingDog(string config, params string[] animations)
    {
        Dance dance = ScriptableObject.CreateInstance<Dance>();
        dance.musicPath = "Music/Song";
        // The dance reads its config from this TextAsset and its music from musicPath, where the
        // 10 s song clip is registered.
        dance.animationConfig = new TextAsset(config);
        Host.PutResource("Music/Song", Clip(10, "song"));
        DancingDog dog = Make<DancingDog>("dog");
        // Every named animation gets a 1 s armature clip.
        dog.dragonbone = Armature(dog, animations.Select(a => (a, 1f)).ToArray());
        dog.dance = dance;
        dog.animationWait = "wait";
        dog.animationTalk = "talk";
        dog.audioSource = Add<AudioSource>(dog);
        dog.audioTalksInside = new[] { Clip(0.5f, "inside") };
        dog.audioTalksFinal = new[] { Clip(0.5f, "final") };
        dog.clothes = new[] { Cloth("slot") };
        return dog;
    }

    /// <summary>
    /// The armature name goes in at {0}; hop runs at time scale 1 and spin at 0.5.
    /// </summary>
    const string Config = "<dance><armaturename>{0}</armaturename>"
        + "<animation><name>hop</name><length>1</length><timescale>1</timescale></animation>"
        + "<animation><name>spin</name><length>1</length><timescale>0.5</timescale></animation></dance>";

    [Fact]
    public void DancingDogDancesEachClipInStepWithTheMusic()
    {
        DancingDog dog = DancingDog(string.Format(Config, "dog"), "wait", "talk", "hop", "spin");
        bool ready = false;
        dog.OnAudioReady.AddListener(() => ready = true);
        // One frame in, the cloth is applied and wait plays; a frame later the ready event has
        // fired, the song plays and hop has started.
        Run(0.02f);
        Assert.Equal(dog.clothes[0].texture, dog.dragonbone.armature.GetSlot("slot").GetDisplay(0));
        Assert.Equal("wait", Animation(dog.dragonbone));
        Run(0.02f);
        Assert.True(ready);
        Assert.True(dog.audioSource.isPlaying);
        Assert.Equal("song", dog.audioSource.clip.name);
        Assert.Equal("hop", Animation(dog.dragonbone));
        Run(1);
        // spin begins near 1 s and, at scale 0.5, lasts 1 / 0.5 = 2 s, so it is still playing 1.9
        // s later; 0.2 s after that wait is back at scale 1.
        Assert.Equal("spin", Animation(dog.dragonbone));
        Assert.Equal(0.5f, dog.dragonbone.animation.timeScale);
        Run(1.9f);
        Assert.Equal("spin", Animation(dog.dragonbone));
        Run(0.2f);
        Assert.Equal("wait", Animation(dog.dragonbone));
        Assert.Equal(1f, dog.dragonbone.animation.timeScale);
    }

    [Fact]
    public void DancingDogReadsItsConfigsNumbersWithADotInAnyLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma, so the dotted 1.5 in the config must still
        // be read as 1.5.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // hop becomes length 3 at scale 1.5: 3 / 1.5 = 2 s, so spin follows between about 1.94
            // and 2.14 s.
            DancingDog dog = DancingDog(string.Format(Config, "dog").Replace("<length>1</length><timescale>1<", "<length>3</length><timescale>1.5<"),
                "wait", "talk", "hop", "spin");
            Run(0.04f);
            Assert.Equal("hop", Animation(dog.dragonbone));
            Assert.Equal(1.5f, dog.dragonbone.animation.timeScale);
            Run(1.9f);
            Assert.Equal("hop", Animation(dog.dragonbone));
            Run(0.2f);
            Assert.Equal("spin", Animation(dog.dragonbone));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void DancingDogLogsAnotherArmaturesConfigAndStillDances()
    {
        // The config names armature cat while the dog's name is dog; an error is logged, but hop
        // still plays.
        DancingDog dog = DancingDog(string.Format(Config, "cat"), "wait", "talk", "hop", "spin");
        string log = Log(() => Run(0.1f));
        Assert.Contains("Error: ", log);
        Assert.Equal("hop", Animation(dog.dragonbone));
    }

    [Fact]
    public void DancingDogStopsOnABrokenConfig()
    {
        // hop has no length or time scale, so the config error is logged, no music plays and the
        // dog stays on wait.
        DancingDog dog = DancingDog("<dance><armaturename>dog</armaturename><animation><name>hop</name></animation></dance>",
            "wait", "hop");
        string log = Log(() => Run(0.5f));
        Assert.Contains("load xml config error", log);
        Assert.False(dog.audioSource.isPlaying);
        Assert.Equal("wait", Animation(dog.dragonbone));
    }

    [Fact]
    public void DancingDogTalksWithTheInDanceThenTheAfterDanceClips()
    {
        DancingDog dog = DancingDog(string.Format(Config, "dog"), "wait", "talk", "hop", "spin");
        Run(0.1f);
        // A tap during the dance plays talk with the inside clip and returns to wait after it, and
        // the dance goes on with spin; a tap after the dance plays the final clip.
        Tap(dog);
        Assert.Equal("talk", Animation(dog.dragonbone));
        Run(0.6f);
        Assert.Equal("wait", Animation(dog.dragonbone));
        Run(0.4f);
        Assert.Equal("spin", Animation(dog.dragonbone));
        Run(3);
        Tap(dog);
        Run(0.1f);
        Assert.Equal(new[] { "inside", "final" }, sounds.Select(s => s.clip.name));
    }

    [Fact]
    public void AudioPlayerPlaysAfterADelayStopsByOwnerAndLastsAcrossScenes()
    {
        BuildList();
        AudioPlayer player = AudioPlayer.GetInstance();
        zalredor.Audio owner = Make<zalredor.Audio>(), other = Make<zalredor.Audio>();
        // now is heard at once; late is expected between 0.46 and 0.56 s, at volume 0.3.
        player.PlayAudio(owner, Clip(2, "late"), -1, 0.5f, 0.3f);
        player.PlayAudio(other, Clip(2, "now"));
        Run(0.46f);
        Assert.Equal("now", sounds.Single().clip.name);
        Run(0.1f);
        Assert.Equal(("late", 0.3f), (sounds[1].clip.name, sounds[1].volume));

        // Stopping by owner halts only that owner's clip, so other's clip keeps playing.
        player.StopAudio(owner);
        Assert.Equal(new[] { "now" }, player.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
        // This clip is expected never to be heard across the load of Home, and the player stays
        // the same instance after that load.
        player.PlayAudio(owner, Clip(1, "never"), startTime: 0.5f);
        SceneManager.LoadScene(1);
        Run(1);
        Assert.Same(player, AudioPlayer.GetInstance());
        Assert.Equal(2, sounds.Count);
    }
}
