/*
 * Fills its sprite from 0 to 1 over the time passed to Setup, then returns itself to the UI pool;
 * Setup(2) fills 0.5 per second.
 */
using UnityEngine;

public class UIAttackTimer : MonoBehaviour
{
    public UISprite progress;
    float amount;

    void OnEnable()
    {
        progress.fillAmount = 0f;
    }

    void Update()
    {
        progress.fillAmount += amount * GameTime.deltaTime;

        if (progress.fillAmount >= 1f)
        {
            PoolSystem.DespawnUI(transform);
        }
    }

    public void Setup(float time)
    {
        amount = 1f / time;
    }
}
