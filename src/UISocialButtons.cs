/*
 * Forwards a UI button press to the shared social manager's achievements view.
 */
using UnityEngine;

public class UISocialButtons : MonoBehaviour
{
    public void ShowAchievementsUI()
    {
        SocialManager.Instance.ShowAchievementsUI();
    }
}
