/*
 * Static helpers that build in code the objects, UI elements, colliders, silent clips, placeholder
 * sprites and animations the scenes need. Each helper returns the new object or component, so
 * callers can wire fields at once. UI helpers create through Ui, so every element carries a
 * RectTransform, and world helpers create through Go.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EngineStub;

namespace Example
{
    /// <summary>
    /// What a scene file would hold, made in code: objects, UI elements, colliders, blank sounds, sprites and clips.
    /// </summary>
    public static class Build
    {
        public static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            // With worldPositionStays false, the child keeps its fresh local transform and sits at
            // its parent's origin, not at a carried-over world position.
            if (parent != null)
                go.transform.SetParent(parent, false);
            // Deactivation happens after creation, so components that callers add later sit on an
            // inactive object and do not get Awake until it is activated.
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// The position is local to the parent; with a null parent it is effectively a world
        /// position.
        /// </summary>
        public static GameObject Go(string name, Transform parent, Vector3 localPosition)
        {
            GameObject go = Go(name, parent);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Go(name, parent, active).AddComponent<T>();
        }

        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            // The build action receives the prefab root and fills in its components and children.
            return Engine.Prefab(name, build);
        }

        #region UI

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            // The RectTransform is passed to the constructor, so the object is a UI element from
            // the start instead of swapping transforms later.
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
                go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent)
        {
            return Ui(name, parent).AddComponent<Image>();
        }

        /// <summary>
        /// The Image is the button's graphic. A label, if given, is a child Text named after the
        /// button plus "Label", so "PauseResumeButton" gets "PauseResumeButtonLabel".
        /// </summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = null)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            if (onClick != null)
                b.onClick.AddListener(onClick);
            if (label != null)
                Text(name + "Label", go.transform, label);
            return b;
        }

        public static Slider Slider(string name, Transform parent)
        {
            return Ui(name, parent).AddComponent<Slider>();
        }

        #endregion

        #region World

        public static GameObject Box(string name, Vector3 position, Vector3 size, Transform parent = null, bool trigger = false, string tag = null)
        {
            GameObject go = Go(name, parent);
            // The world position is set after parenting, so it holds even under a moved parent.
            go.transform.position = position;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            if (tag != null)
                go.tag = tag;
            return go;
        }

        #endregion

        #region Assets

        /// <summary>A silent clip of the given length.</summary>
        public static AudioClip Clip(string name, float seconds = 0.5f)
        {
            // Mono at 44100 samples per second, so 0.5 s gives 22050 samples. Math.Max keeps at
            // least one sample: a zero or negative length gives 0 or less, which becomes 1.
            AudioClip clip = AudioClip.Create(name, Math.Max(1, (int)(44100 * seconds)), 1, 44100, false);
            return clip;
        }

        public static AudioClipData Sound(string name, float seconds = 0.5f)
        {
            return new AudioClipData { Clip = Clip(name, seconds) };
        }

        public static AudioSource Source(GameObject go)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            // Sources stay silent until something plays them explicitly.
            source.playOnAwake = false;
            return source;
        }

        /// <summary>Missing art: a blank placeholder sprite.</summary>
        public static Sprite Sprite(string name)
        {
            // A 4 by 4 texture, the full rect, and a centre pivot.
            Sprite s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        /// <summary>An animation clip with its length and events (function name at a time).</summary>
        public static AnimationClip Anim(string name, float length, bool loop = false, params (string function, float time)[] events)
        {
            // With loop, the clip repeats; without it, the clip plays once.
            AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
            // Each tuple becomes an AnimationEvent that calls the named function at that time in
            // seconds.
            foreach (var e in events)
                clip.AddEvent(new AnimationEvent { functionName = e.function, time = e.time });
            return clip;
        }

        public static Animation Animation(GameObject go, params AnimationClip[] clips)
        {
            Animation animation = go.AddComponent<Animation>();
            // Nothing plays until asked. The default clip is the first one given, and it is left
            // unset when no clips are passed.
            animation.playAutomatically = false;
            foreach (AnimationClip clip in clips)
                animation.AddClip(clip, clip.name);
            if (clips.Length > 0)
                animation.clip = clips[0];
            return animation;
        }

        #endregion
    }
}
