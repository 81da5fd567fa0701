// Stand-in for the DragonBones runtime, written from what src/ calls: an armature's animations, each a
// name and a length, play on game time, and its slots keep the displays put into them. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    /// <summary>The armature on a game object; its animations and slots come from LoadData, as a real armature's come from its skeleton file.</summary>
    public class UnityArmatureComponent : MonoBehaviour
    {
        public string armatureName;
        public int sortingOrder;
        [SerializeField] Dictionary<string, float> animationLengths = new Dictionary<string, float>();
        [SerializeField] string[] slotNames = new string[0];

        public Animation animation { get; private set; }
        public Armature armature { get; private set; }

        /// <summary>Host part: the skeleton data of this armature, its slots and its animations with their lengths in seconds.</summary>
        public void LoadData(string armatureName, string[] slotNames, params (string name, float length)[] animations)
        {
            this.armatureName = armatureName;
            this.slotNames = slotNames;
            animationLengths = new Dictionary<string, float>();
            foreach ((string name, float length) in animations) { animationLengths[name] = length; }
            Build();
        }

        void Build()
        {
            animation = new Animation(animationLengths);
            armature = new Armature(slotNames);
        }

        void Awake()
        {
            if (animation == null) { Build(); }
        }

        void Update()
        {
            animation.AdvanceTime(Time.deltaTime);
        }
    }

    public class Animation
    {
        readonly Dictionary<string, float> lengths;

        internal Animation(Dictionary<string, float> lengths) { this.lengths = lengths; }

        public float timeScale = 1;
        public AnimationState lastAnimationState { get; private set; }
        public string lastAnimationName { get { return lastAnimationState == null ? "" : lastAnimationState.name; } }
        public bool isPlaying { get { return lastAnimationState != null && !lastAnimationState.isCompleted; } }

        /// <summary>playTimes above 0 plays that many loops and stops; 0 or -1 loops until another Play.</summary>
        public AnimationState Play(string animationName, int playTimes = -1)
        {
            float length;
            if (animationName == null || !lengths.TryGetValue(animationName, out length))
            {
                Debug.LogWarning("Non-existent animation. " + animationName);
                return null;
            }
            return lastAnimationState = new AnimationState(animationName, length, playTimes);
        }

        internal void AdvanceTime(float passedTime)
        {
            if (lastAnimationState != null) { lastAnimationState.Advance(passedTime * timeScale); }
        }
    }

    public class AnimationState
    {
        readonly int playTimes;
        float elapsed;

        internal AnimationState(string name, float totalTime, int playTimes)
        {
            this.name = name;
            this.totalTime = totalTime;
            this.playTimes = playTimes;
        }

        public string name { get; private set; }
        /// <summary>One loop's length.</summary>
        public float totalTime { get; private set; }
        public bool isCompleted { get; private set; }
        /// <summary>The time within the loop.</summary>
        public float currentTime { get { return isCompleted ? totalTime : totalTime > 0 ? elapsed % totalTime : 0; } }

        internal void Advance(float time)
        {
            elapsed += time;
            isCompleted |= playTimes > 0 && elapsed >= totalTime * playTimes - 1e-5f;
        }
    }

    public class Armature
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        internal Armature(string[] slotNames)
        {
            foreach (string slotName in slotNames) { slots[slotName] = new Slot(); }
        }

        public bool flipX { get; set; }

        /// <summary>Null for a slot the armature lacks.</summary>
        public Slot GetSlot(string name)
        {
            Slot slot;
            return slots.TryGetValue(name, out slot) ? slot : null;
        }
    }

    /// <summary>Keeps the display that was put into it at each display index.</summary>
    public class Slot
    {
        internal readonly Dictionary<int, Texture2D> displays = new Dictionary<int, Texture2D>();

        public int displayIndex { get; set; }

        public Texture2D GetDisplay(int index)
        {
            Texture2D display;
            return displays.TryGetValue(index, out display) ? display : null;
        }
    }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();

        /// <summary>Puts the texture in as the slot's display at displayIndex, or the current one for -1; a null slot changes nothing.</summary>
        public void ReplaceSlotDisplay(string dragonBonesName, string armatureName, string slotName, string displayName,
            Slot slot, Texture2D texture, Material material, bool isUGUI = false, int displayIndex = -1)
        {
            if (slot == null) { return; }
            slot.displays[displayIndex < 0 ? slot.displayIndex : displayIndex] = texture;
        }
    }

    /// <summary>Named by src/DragonBones/; nothing calls it.</summary>
    public class WorldClock { }

    /// <summary>Named by src/DragonBones/; nothing calls it.</summary>
    public class EventObject { }
}
