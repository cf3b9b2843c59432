/*
 * A joystick whose background appears where the pointer goes down and hides on release. The
 * background is also dragged along when the handle is pulled past moveThreshold. The Joystick base
 * class does the rest of the input handling, and each override calls it after adjusting the
 * background.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DynamicJoystick : Joystick
{
    [SerializeField] private float moveThreshold = 1;

    public float MoveThreshold { get { return moveThreshold; } set { moveThreshold = Mathf.Abs(value); } }
    protected override void Start()
    {
        // Assigns through the property so that a negative inspector value becomes its absolute
        // value before any input arrives.
        MoveThreshold = moveThreshold;
        base.Start();
        background.gameObject.SetActive(false);
    }
            
    public override void OnPointerDown(PointerEventData eventData)
    {
        background.anchoredPosition = ScreenPointToAnchoredPosition(eventData.position);
        background.gameObject.SetActive(true);
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        background.gameObject.SetActive(false); 
        base.OnPointerUp(eventData);
    }

    protected override void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > moveThreshold)
        {
            // Shifts the background by the overshoot, scaled per axis by radius: with threshold 1,
            // magnitude 1.5, direction (1,0) and radius (50,50), it moves (25,0).
            Vector2 difference = normalised * (magnitude - moveThreshold) * radius;
            background.anchoredPosition += difference;
        }
        base.HandleInput(magnitude, normalised, radius, cam);
    }
}
