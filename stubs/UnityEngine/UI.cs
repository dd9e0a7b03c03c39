// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events), TextMeshPro (TMPro) and two
// names the scripts import (UnityEngine.SocialPlatforms.Range, Experimental.PlayerLoop.Update).
// Nothing is drawn: the host reads texts, colours and which objects are active.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Runtime listeners only; a clone gets a fresh event, as in Unity.</summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void RemoveListener(UnityAction call) => _listeners.Remove(call);

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public struct Range
    {
        public int from, count;
    }
}

namespace UnityEngine.Experimental.PlayerLoop
{
    /// <summary>The player loop's Update phase, named by an ordering attribute.</summary>
    public struct Update
    {
    }
}
