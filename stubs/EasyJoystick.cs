// Replacement for EasyTouch's EasyJoystick: the calls the scripts make, written from them.
using System;
using UnityEngine;

public class MovingJoystick
{
    public Vector2 joystickAxis;

    /// <summary>The stick's angle from straight up, positive to the right.</summary>
    public float Axis2Angle(bool inDegree)
    {
        float angle = (float)Math.Atan2(joystickAxis.x, joystickAxis.y);
        return inDegree ? angle * Mathf.Rad2Deg : angle;
    }
}

/// <summary>Stands in for the touch joystick: the scene holds the stick at an axis and lets it go.</summary>
public class EasyJoystick : MonoBehaviour
{
    public static event Action<MovingJoystick> On_JoystickMove;
    public static event Action<MovingJoystick> On_JoystickMoveEnd;
    public static event Action<MovingJoystick> On_JoystickTouchUp;
    public Vector2 JoystickAxis;
    bool held;

    public void Hold(Vector2 axis)
    {
        JoystickAxis = axis;
        held = true;
    }

    public void Release()
    {
        held = false;
        var move = new MovingJoystick { joystickAxis = JoystickAxis };
        if (On_JoystickMoveEnd != null)
            On_JoystickMoveEnd(move);
        if (On_JoystickTouchUp != null)
            On_JoystickTouchUp(move);
    }

    void Update()
    {
        if (held && On_JoystickMove != null)
            On_JoystickMove(new MovingJoystick { joystickAxis = JoystickAxis });
    }
}
