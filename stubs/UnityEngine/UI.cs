// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the fields
// that the scripts read and write, and the button and slider events that a scene wires up.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;
        public Color disabledColor;

        public static ColorBlock defaultColorBlock =>
            new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        /// <summary>The button's own Image.</summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Setting value raises onValueChanged, as a moved slider does.</summary>
    public class Slider : Selectable
    {
        float _value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return _value; }
            set { if (_value != value) { _value = value; onValueChanged.Invoke(value); } }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject;

        void OnEnable() { current = this; }
    }

    /// <summary>In a scene it routes pointer events to the shop buttons' handlers; here the host calls them.</summary>
    public class EventTrigger : MonoBehaviour { }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Stand-in for Unity Ads: ready once initialized; a shown ad ends when the player closes it (EndShownAd).</summary>
    public static class Advertisement
    {
        static bool initialized;
        static ShowOptions showing;

        public static void Initialize(string appId, bool testMode) { initialized = true; }
        public static bool isReady(string zoneId) => initialized && showing == null;

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("Advertisement.Show: " + zoneId);
            showing = options ?? new ShowOptions();
        }

        /// <summary>The host: the player watched (Finished) or skipped the shown ad.</summary>
        public static void EndShownAd(ShowResult result)
        {
            var options = showing;
            showing = null;
            options?.resultCallback?.Invoke(result);
        }
    }
}
