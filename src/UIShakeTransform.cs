/*
 * Shakes the object around its starting local position. Setup stores the duration and strength,
 * and Play starts the shake. Each frame, Update offsets the object by a random point in a sphere
 * scaled by the remaining strength. That strength falls linearly to zero over the set time, and
 * then Stop puts the object back.
 */
using UnityEngine;

public class UIShakeTransform : MonoBehaviour 
{
    private float intensity;
    private float time;

    private Transform cachedTransform;
    private Vector3 initPosition = Vector3.zero;
    private float shakeIntensity;
    private float shakeDecay;
    private float worldToLocalScale;

    public bool isPlaying { get { return shakeIntensity > 0; } }

    void Awake()
    {
        cachedTransform = transform;
        initPosition = cachedTransform.localPosition;
        // Ratio of this object's x scale to the UI system root's x scale; it is applied to every
        // offset.
        this.worldToLocalScale = transform.localScale.x / UISystem.instance.transform.localScale.x;
    }

    void OnEnable()
    {
        cachedTransform.localPosition = initPosition;
    }

    public void Setup(float time, float intensity)
    {
        this.intensity = intensity;
        this.time = time;
    }

    public void Play()
    {
        shakeIntensity = this.intensity;
        // Example: intensity 2 over time 0.5 gives a decay of 4 per second, so the shake ends
        // after half a second.
        this.shakeDecay = this.intensity / time;
    }

    public void Stop()
    {
        cachedTransform.localPosition = initPosition;
        shakeIntensity = 0f;
    }

    void Update()
    {
        if (shakeIntensity > 0)
        {
            cachedTransform.localPosition = initPosition + Random.insideUnitSphere * shakeIntensity * 0.1f * worldToLocalScale;
            // Unscaled time keeps the shake at the same pace when Time.timeScale changes.
            shakeIntensity -= shakeDecay * Time.unscaledDeltaTime;

            if (shakeIntensity <= 0)
            {
                Stop();
            }
        }
    }
}
