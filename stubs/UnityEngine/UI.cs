// Plain stand-in for Unity's UI, events, event system and video player, and for TextMesh Pro's text
// components, written from what the scripts call. Nothing is drawn; the state is kept for the scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var call in listeners.ToList()) Engine.Guard(() => call());
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (var call in listeners.ToList()) Engine.Guard(() => call(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Engine.components.OfType<EventSystem>().FirstOrDefault();

        // The stand-in draws no UI, so the pointer is never over it.
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        // A player's tap reaches it only while it is active, enabled, interactable and under no closed CanvasGroup.
        internal bool Reachable()
        {
            if (!enabled || !interactable || !gameObject.activeInHierarchy) return false;
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.components.OfType<CanvasGroup>().Any(g => !g.interactable)) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        float current;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip }
    public enum VideoAudioOutputMode { AudioSource = 1 }

    public class VideoClip : Object
    {
        // How long the device takes to prepare the clip: none unless a host or test sets it.
        internal float prepareTime;
    }

    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake { get; set; } = true;
        public VideoSource source { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoClip clip { get; set; }
        float readyAt = float.MaxValue;
        Texture frames;
        public bool isPrepared => clip && Time.time >= readyAt;
        public bool isPlaying { get; private set; }
        public Texture texture => isPrepared ? frames : null;

        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }

        // The clip is prepared once its prepare time has passed.
        public void Prepare()
        {
            readyAt = clip ? Time.time + clip.prepareTime : float.MaxValue;
            frames = clip ? new Texture { name = clip.name } : null;
        }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
