/*
 * Dresses a DragonBones dog in the configured clothes and then runs a dance. The dance reads step
 * timings from an XML config, loads the song from Resources, and plays each step in order for its
 * scaled length. Clicking the dog starts a talk coroutine that plays a random voice clip, taken
 * from a mid-dance set or an after-dance set depending on isDancing. Both coroutines share
 * isDancing and isInteracting. While the dog talks, dance steps are skipped but their time still
 * passes, so the dance stays aligned with the music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class DancingDog : MonoBehaviour {

    /// <summary>
    /// Step list parsed from the XML. Null means it has not been loaded yet or the last load
    /// failed, so the next dance tries to parse again.
    /// </summary>
    List<AnimationClip>                         animationClips;
    public DragonBones.UnityArmatureComponent   dragonbone;

    public Dance                                dance;
    public string                               animationWait;
    public string                               animationTalk;

    public AudioSource                          audioSource;
    public AudioClip[]                          audioTalksInside;
    public AudioClip[]                          audioTalksFinal;

    public ClothDataScriptable[]                clothes;

    public UnityEngine.Events.UnityEvent        OnAudioReady = new UnityEngine.Events.UnityEvent();

    private IEnumerator                         interactAction;
    private IEnumerator                         danceAction;

    private bool                                isInteracting;
    private bool                                isDancing;

    /// <summary>
    /// One dance step: the armature animation name, its length at speed 1, and the playback speed.
    /// </summary>
    struct AnimationClip
    {
        public string   animationName;
        public float    animationLength;
        public float    timeScale;
    }

    /// <summary>
    /// Applies every cloth replacement before the first dance, so the outfit is in place when
    /// animation starts.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < clothes.Length; i++)
        {
            ChangeCloth(clothes[i]);
        }

        Dance();
    }

    /// <summary>
    /// Replaces the display of the named slot with the cloth texture, creating a new
    /// Sprites/Default material on each call.
    /// </summary>
    void ChangeCloth(ClothDataScriptable clothData)
    {
        DragonBones.UnityFactory.factory.ReplaceSlotDisplay(clothData.dragonboneName, clothData.armatureName,
            clothData.slotName, clothData.displayName, dragonbone.armature.GetSlot(clothData.slotName),
            clothData.texture, new Material(Shader.Find("Sprites/Default")), false, clothData.displayIndex);
    }

    /// <summary>
    /// Expects an armaturename element and animation elements, each with name, length and timescale
    /// children. A missing element or an unparsable number throws, and _Dance catches that. Numbers
    /// use the invariant culture, so a decimal point parses the same in every locale.
    /// </summary>
    void LoadAnimationInfo()
    {
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.InnerXml = dance.animationConfig.text;
        if (xmldoc.GetElementsByTagName("armaturename")[0].InnerText != dragonbone.armatureName)
        {
            Debug.LogError("骨骼与文件不匹配");
        }

        // Clearing instead of appending keeps a reload from duplicating steps.
        if (animationClips == null)
        {
            animationClips = new List<AnimationClip>();
        }
        else
        {
            animationClips.Clear();
        }
        XmlNodeList xnl = xmldoc.GetElementsByTagName("animation");
        {
            AnimationClip animationClip;
            for (int i = 0; i < xnl.Count; i++)
            {
                animationClip.animationName =   xnl[i]["name"].InnerText;
                animationClip.animationLength = float.Parse(xnl[i]["length"].InnerText, CultureInfo.InvariantCulture);
                animationClip.timeScale =       float.Parse(xnl[i]["timescale"].InnerText, CultureInfo.InvariantCulture);

                animationClips.Add(animationClip);
            }
        }
    }

    public void Dance()
    {
        // Stopping the previous run first makes the dance restart from the top instead of two runs
        // overlapping.
        if (danceAction != null)
        {
            StopCoroutine(danceAction);
        }

        danceAction = _Dance();
        StartCoroutine(danceAction);
    }

    IEnumerator _Dance()
    {
        isDancing = true;

        audioSource.Stop();
        dragonbone.animation.Play(animationWait);

        if (animationClips == null)
        {
            try
            {
                LoadAnimationInfo();
            }
            catch
            {
                Debug.LogError("load xml config error");
                animationClips = null;
                isDancing = false;
                yield break;
            }
        }

        // The wait animation plays while the song loads, and steps begin only once the clip is
        // playing, so music and animation start together.
        ResourceRequest request = Resources.LoadAsync<AudioClip>(dance.musicPath);
        yield return request;

        audioSource.clip = (AudioClip)request.asset;
        audioSource.loop = false;
        audioSource.Play();

        OnAudioReady.Invoke();

        for (int i = 0; i < animationClips.Count; i++)
        {
            if (!isInteracting)
            {
                dragonbone.animation.timeScale = animationClips[i].timeScale;
                dragonbone.animation.Play(animationClips[i].animationName, 1);
            }

            // A step's real duration is its length divided by its speed, e.g. length 2 at
            // timescale 0.5 waits 4 seconds.
            yield return new WaitForSeconds(animationClips[i].animationLength / animationClips[i].timeScale);
        }

        // Speed is reset to 1 so the idle animation does not play at the last step's speed.
        isDancing = false;
        dragonbone.animation.timeScale = 1;
        dragonbone.animation.Play(animationWait);
    }

    void Interact()
    {
        if (isInteracting)
        {
            return;
        }

        interactAction = _Interact();
        StartCoroutine(interactAction);
    }

    IEnumerator _Interact()
    {
        isInteracting = true;

        dragonbone.animation.Play(animationTalk);

        // Mid-dance and after-dance lines come from different arrays. The int overload of
        // Random.Range excludes its upper bound, so the index stays valid for a non-empty array.
        if (isDancing)
        {
            AudioClip audio = audioTalksInside[Random.Range(0, audioTalksInside.Length)];
            AudioPlayer.GetInstance().PlayAudio(this, audio);
            yield return new WaitForSeconds(audio.length);
        }
        else
        {
            AudioClip audio = audioTalksFinal[Random.Range(0, audioTalksFinal.Length)];
            AudioPlayer.GetInstance().PlayAudio(this, audio);
            yield return new WaitForSeconds(audio.length);
        }

        isInteracting = false;
        dragonbone.animation.Play(animationWait);
    }

    void OnMouseDown()
    {
        Interact();
    }

}
