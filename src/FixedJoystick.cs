/*
 * A joystick that adds nothing to the Joystick base class behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{

}
