// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): UI components and drag events.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        // Sizes the RectTransform to the sprite's pixel size.
        public void SetNativeSize()
        {
            RectTransform rt = transform as RectTransform;
            if (sprite != null && rt != null)
                rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
        };
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;
        public ToggleGroup group;

        // Turning one on turns the others of its group off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                m_IsOn = value;
                // Only Toggles that are direct children of the group's own transform are switched
                // off here, where Unity's ToggleGroup switches off every Toggle registered to it
                // wherever it sits; no change event is raised either.
                if (value && group != null)
                    foreach (Transform child in group.transform)
                    {
                        Toggle t = child.GetComponent<Toggle>();
                        if (t != null && t != this && t.group == group) t.m_IsOn = false;
                    }
            }
        }
    }

    public class ToggleGroup : MonoBehaviour { }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 velocity { get; set; }

        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    // The scripts only import this namespace.
    public delegate void UnityAction();
}
