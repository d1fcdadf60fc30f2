// Stand-in for Unity's UI (UnityEngine.UI, UIBehaviour, Canvas; not Unity): only the members the game's scripts and the host call.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        // Lays out every active grid now instead of at the end of the frame.
        public static void ForceUpdateCanvases()
        {
            foreach (UI.GridLayoutGroup grid in Object.FindObjectsOfType<UI.GridLayoutGroup>())
            {
                if (grid.enabled && grid.gameObject.activeInHierarchy)
                {
                    grid.SetLayout();
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint
        }

        public Transition transition = Transition.ColorTint;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        public bool wholeNumbers;
        private float min;
        private float max = 1f;
        private float current;

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        // Clamped to the range (and rounded with wholeNumbers); listeners hear only real changes.
        public float value
        {
            get { return current; }
            set
            {
                float next = Mathf.Clamp(value, min, max);
                if (wholeNumbers)
                {
                    next = Mathf.Round(next);
                }
                if (next != current)
                {
                    current = next;
                    onValueChanged.Invoke(current);
                }
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool vertical = true;
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint
        {
            FixedColumnCount
        }

        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing;
        public Constraint constraint;
        public int constraintCount = 2;

        void LateUpdate()
        {
            SetLayout();
        }

        // Active children fill the grid left to right, then downwards, from the top left corner.
        internal void SetLayout()
        {
            int columns = constraint == Constraint.FixedColumnCount ? constraintCount : int.MaxValue;
            int index = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                int col = index % columns;
                int row = index / columns;
                // Only positions are set here, measured from the group's own origin with no
                // padding, and child sizes are left alone. Unity's grid also sizes every child to
                // cellSize and lays cells out from the corner of the group's rect.
                child.localPosition = new Vector3(col * (cellSize.x + spacing.x) + cellSize.x / 2f, -(row * (cellSize.y + spacing.y) + cellSize.y / 2f), 0f);
                index++;
            }
        }
    }
}
