/*
 * Drag control for the player camera's yaw. While pressed, horizontal drags add to the camera's
 * rotation offset; releasing or calling Setup resets the offset to zero. current points at the
 * enabled instance so touch colliders can route input here, and input is ignored while the camera
 * reports isBackRotation.
 */
using UnityEngine;

public class UICameraRotation : MonoBehaviour
{
    public static UICameraRotation current = null;

    void OnEnable() { current = this; }
    void OnDisable() { if (current == this) current = null; }

    [SerializeField]
    float rotation_speed_;

    bool is_press_;

    PlayerCamera player_camera_;

    public void Setup(PlayerCamera target)
    {
        player_camera_ = target;
        Release();
    }

    public void OnPress(bool pressed)
    {
        if (!player_camera_.isBackRotation)
        {
            is_press_ = pressed;

            if (!is_press_)
                Release();
        }
    }

    public void OnDrag(Vector2 amount)
    {
        if (!player_camera_.isBackRotation && is_press_)
            OnRotation(amount.x);
    }

    void Release()
    {
        player_camera_.addRotAngle.y = 0f;
    }

    public void OnRotation(float amount)
    {
        // With speed 30, a drag of x 10 and deltaTime 0.02, this gives -6, so a rightward drag
        // makes the offset negative.
        float rotValue = rotation_speed_ * -amount * GameTime.deltaTime;

        if (player_camera_ != null)
        {
            player_camera_.addRotAngle.y += rotValue;
        }
    }

    public void OnBack()
    {
        if (player_camera_ != null)
        {
            player_camera_.addRotAngle.y += 180f;
            player_camera_.ChangeMode(CameraViewType.Back);
        }
    }

	void Update()
	{
	}
}
