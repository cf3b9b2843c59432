// Stand-in for the Joystick Pack's Joystick, the base of the game's joysticks, and its
// VariableJoystick. A press or a drag at a screen point gives Horizontal and Vertical, from the
// point's offset to the background's centre over the background's radius, and moves the handle.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour
{
    [SerializeField] protected RectTransform background = null;
    [SerializeField] private RectTransform handle = null;
    private RectTransform baseRect;
    private Vector2 input = Vector2.zero;

    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    protected virtual void Start()
    {
        baseRect = GetComponent<RectTransform>();
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        input = (ScreenPointToAnchoredPosition(eventData.position) - background.anchoredPosition) / radius;
        HandleInput(input.magnitude, input.normalized, radius, null);
        handle.anchoredPosition = input * radius;
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        // Past the edge, the input is cut back to the unit circle.
        if (magnitude > 1)
            input = normalised;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    // The joystick's own rect is the origin of its background's anchored positions.
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        return screenPosition - baseRect.anchoredPosition;
    }
}

public class VariableJoystick : Joystick { }
