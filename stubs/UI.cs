// Stand-in for Unity's UI packages as the game's scripts call them: UnityEngine.UI (Graphic,
// Image, Button), UnityEngine.EventSystems, TextMeshPro's TextMeshProUGUI and UIParticle. Nothing
// is drawn; each keeps what the scripts set, and the host presses buttons through onClick.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        public Sprite overrideSprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => Array.ForEach(listeners.ToArray(), call => call());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() => current = this;

        // There is no UI raycaster here: no UI is ever found under the pointer.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}

namespace Coffee.UIExtensions
{
    public class UIParticle : MonoBehaviour
    {
        public ParticleSystem cachedParticleSystem => GetComponent<ParticleSystem>();
    }
}
