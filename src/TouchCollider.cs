/*
 * Forwards NGUI press and drag events from this object's collider to the on-screen controller that
 * controllerType selects: the joystick, the state-change control or the camera rotation control.
 * OnEnable binds the handlers from that controller's static current instance, and OnDisable drops
 * them. The OnPress and OnDrag messages then call whatever is bound.
 */
using UnityEngine;

public class TouchCollider : MonoBehaviour
{
    public enum ControllerType
    {
		Joystick,
        ChangeState,
        CameraRotation
    }

    public ControllerType controllerType = ControllerType.Joystick;

    Callback<bool> onPress;
    Callback<Vector2> onDrag;

    /// <summary>
    /// Binding happens only here, so the chosen controller must already be enabled. If its current
    /// is null at this point, events are ignored until this object is enabled again.
    /// </summary>
    void OnEnable()
    {
        switch (controllerType)
        {
            case ControllerType.Joystick:
                if (null != PlayerJoystick.current)
                {
                    onPress = PlayerJoystick.current.OnPress;
                    onDrag = PlayerJoystick.current.OnDrag;
                }
                break;
            case ControllerType.ChangeState:
                if (null != UIChangeState.current)
                {
                    onPress = UIChangeState.current.OnPress;
                    onDrag = UIChangeState.current.OnDrag;
                }
                break;
            case ControllerType.CameraRotation:
                if (null != UICameraRotation.current)
                {
                    onPress = UICameraRotation.current.OnPress;
                    onDrag = UICameraRotation.current.OnDrag;
                }
                break;
        }
    }

    void OnDisable()
    {
        onPress = null;
        onDrag = null;
    }

    void OnPress(bool pressed)
    {
        if (onPress != null)
            onPress(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
            onDrag(delta);
    }
}
