// Stand-in for the Unity engine (UnityEngine): the UI (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems), RectTransform, and the other engine components the scripts use:
// Animator, Animation, AudioSource, Camera, PlayableDirector.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    // A component beside the Transform: its position is the transform's.
    public sealed class RectTransform : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        internal override void CopyFrom(Component source) => sizeDelta = ((RectTransform)source).sizeDelta;
    }

    public static class RectTransformUtility
    {
        // True when the point lies within the rectangle's position +- half its size.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            // The camera is ignored and the rect is centred on its position, unlike Unity, which
            // maps the point through the camera and honours the pivot.
            var p = rect.position;
            var s = rect.sizeDelta;
            return Math.Abs(screenPoint.x - p.x) <= s.x / 2 && Math.Abs(screenPoint.y - p.y) <= s.y / 2;
        }
    }

    public struct AnimatorStateInfo { }

    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1;

        /// <summary>
        /// Play and Update do nothing here, unlike Unity, which switches to that state and advances
        /// the animation.
        /// </summary>
        public void Play(string stateName) { }

        public void Update(float deltaTime) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        internal override void CopyFrom(Component source) { base.CopyFrom(source); speed = ((Animator)source).speed; }
    }

    public sealed class Animation : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        /// <summary>
        /// Plays no sound, unlike Unity, which plays the clip.
        /// </summary>
        public void Play() { }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var a = (AudioSource)source;
            clip = a.clip;
            volume = a.volume;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 1;

        internal override void CopyFrom(Component source) { base.CopyFrom(source); orthographicSize = ((Camera)source).orthographicSize; }
    }
}

namespace UnityEngine.Playables
{
    public sealed class PlayableDirector : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    // Scripts import the namespace but call nothing in it.
    public static class SceneManager { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public sealed class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        Material mat;

        public Color color { get; set; } = Color.white;

        // Created on first use, one per graphic.
        public Material material { get => mat ??= new Material(); set => mat = value; }

        public RectTransform rectTransform => GetComponent<RectTransform>();

        public virtual void SetNativeSize() { }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var g = (Graphic)source;
            color = g.color;
            mat = g.mat;
        }
    }

    public sealed class Text : Graphic
    {
        public string text { get; set; } = "";

        internal override void CopyFrom(Component source) { base.CopyFrom(source); text = ((Text)source).text; }
    }

    public sealed class Image : Graphic { }

    public sealed class RawImage : Graphic
    {
        public Texture texture { get; set; }

        // The rect takes the texture's size.
        public override void SetNativeSize()
        {
            if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }

        internal override void CopyFrom(Component source) { base.CopyFrom(source); texture = ((RawImage)source).texture; }
    }

    public class Selectable : Behaviour { }

    // Listeners added at run time are not copied by Instantiate (as in Unity).
    public sealed class Button : Selectable
    {
        public sealed class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    // value stays within 0..1, like a default Unity slider.
    public sealed class Slider : Selectable
    {
        float v;

        public float value { get => v; set => v = Math.Clamp(value, 0f, 1f); }

        internal override void CopyFrom(Component source) { base.CopyFrom(source); v = ((Slider)source).v; }
    }

    public sealed class Scrollbar : Selectable { }
}
