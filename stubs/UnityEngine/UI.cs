// Stands in for UnityEngine.UI: Graphic, Image, Text, Slider and ScrollRect. Nothing is drawn; each keeps the state
// the game sets and reads (colour, sprite, fill, text, slider value, dragged content).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the visible UI elements: a colour on a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = new Color(1, 1, 1, 1);

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform => (RectTransform)transform;
    }

    /// <summary>An image: its sprite and how much of it is filled (0..1).</summary>
    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Clamped to 0..1, as the engine does.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    /// <summary>A label.</summary>
    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    /// <summary>
    /// A slider. The scene sets minValue and maxValue (0 and 1 by default); value is kept within them.
    /// The host moves it by setting value; src/ polls value each frame.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : MonoBehaviour
    {
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; m_Value = ClampValue(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; m_Value = ClampValue(m_Value); }
        }

        public float value
        {
            get { return ClampValue(m_Value); }
            set { m_Value = ClampValue(value); }
        }

        private float ClampValue(float v)
        {
            float lo = Mathf.Min(m_MinValue, m_MaxValue), hi = Mathf.Max(m_MinValue, m_MaxValue);
            v = Mathf.Clamp(v, lo, hi);
            return v;
        }
    }

    /// <summary>
    /// A scroll view. Its own RectTransform is the viewport; content is the RectTransform that moves.
    /// While dragged, content follows the pointer one UI unit per pixel from where the drag began.
    /// After release, LateUpdate eases the content back (a critically damped spring with time
    /// constant elasticity) until it lies within the viewport's bounds: content no bigger than the
    /// viewport returns to the centre (anchoredPosition 0, 0); bigger content returns only if an
    /// edge has been pulled inside the viewport. Rects are taken as centred (anchors and pivot at
    /// the middle), sized by sizeDelta.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        /// <summary>Seconds the content takes (roughly) to spring back after release.</summary>
        public float elasticity = 0.1f;

        private bool m_Dragging;
        private Vector2 m_PointerStart;
        private Vector2 m_ContentStart;
        private Vector2 m_Velocity;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData == null || content == null) return;
            BeginAt(eventData.position);
        }

        /// <summary>
        /// Moves the content by the pointer's travel since the drag began. A drag that arrives
        /// without OnBeginDrag begins at the event's pressPosition.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData == null || content == null) return;
            if (!m_Dragging) BeginAt(eventData.pressPosition);
            Vector2 position = m_ContentStart + (eventData.position - m_PointerStart);
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }

        private void BeginAt(Vector2 pointer)
        {
            m_Dragging = true;
            m_PointerStart = pointer;
            m_ContentStart = content.anchoredPosition;
            m_Velocity = Vector2.zero;
        }

        /// <summary>Places the content, leaving an axis that does not scroll unchanged.</summary>
        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (content == null) return;
            Vector2 current = content.anchoredPosition;
            if (!horizontal) position.x = current.x;
            if (!vertical) position.y = current.y;
            if (position != current)
                content.anchoredPosition = position;
        }

        protected virtual void LateUpdate()
        {
            if (content == null || m_Dragging) return;
            float dt = Time.deltaTime;
            if (dt <= 0f) return;

            Vector2 viewSize = Vector2.zero;
            RectTransform view = transform as RectTransform;
            if (view != null) viewSize = view.sizeDelta;
            Vector2 position = content.anchoredPosition;
            Vector2 contentSize = content.sizeDelta;

            float targetX = horizontal ? Target(position.x, contentSize.x, viewSize.x) : position.x;
            float targetY = vertical ? Target(position.y, contentSize.y, viewSize.y) : position.y;

            Vector2 next = position;
            float vx = m_Velocity.x, vy = m_Velocity.y;
            if (targetX != position.x) next.x = Spring(position.x, targetX, ref vx, dt);
            else vx = 0f;
            if (targetY != position.y) next.y = Spring(position.y, targetY, ref vy, dt);
            else vy = 0f;
            m_Velocity = new Vector2(vx, vy);

            if (next.x != position.x || next.y != position.y)
                SetContentAnchoredPosition(next);
        }

        /// <summary>
        /// Where content centred at pos must be on one axis to lie within the viewport (pos itself if
        /// it does). Content smaller than the viewport is treated as viewport-sized, so its place is
        /// the centre, 0.
        /// </summary>
        private static float Target(float pos, float contentSize, float viewSize)
        {
            float half = Mathf.Max(Mathf.Abs(contentSize), Mathf.Abs(viewSize)) / 2f;
            float viewHalf = Mathf.Abs(viewSize) / 2f;
            if (half <= viewHalf) return 0f;
            if (pos - half > -viewHalf) return half - viewHalf;   // bottom/left edge pulled inside
            if (pos + half < viewHalf) return viewHalf - half;    // top/right edge pulled inside
            return pos;
        }

        /// <summary>One step of a critically damped spring from current towards target.</summary>
        private float Spring(float current, float target, ref float speed, float dt)
        {
            float remaining = current - target;
            if (Mathf.Abs(remaining) < 0.01f)
            {
                speed = 0f;
                return target;
            }
            float omega = 2f / Mathf.Max(0.0001f, elasticity);
            float x = omega * dt;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float temp = (speed + omega * remaining) * dt;
            speed = (speed - omega * temp) * decay;
            float result = target + (remaining + temp) * decay;
            // Never overshoot the target.
            if ((remaining > 0f) != (result - target > 0f))
            {
                result = target;
                speed = 0f;
            }
            return result;
        }
    }
}
