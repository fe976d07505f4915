/*
 * Shakes the attached transform by random offsets around its starting position for a set time,
 * counting down only while the game is in Play.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;
    public bool shaking;

    private Transform camTransform;
    public float shakeDuration;
    private Vector3 originalPos;
    public float shakeAmount = 0.7f;

    public float decreaseFactor = 1.0f;

    void Awake()
    {
        if (instance == null)
            instance = this;
        camTransform = gameObject.GetComponent<Transform>();
    }

    void Start()
    {
        originalPos = camTransform.localPosition;
    }

    public void StartShaking(int duration)
    {
        shaking = true;
        shakeDuration = duration;
    }

    void Update()
    {
        if (shaking && GameManager.gameState == GameState.Play)
        {

            shakeDuration -= Time.deltaTime;

            // Once the time runs out, shaking stops and the saved position is restored.
            if (shakeDuration < 0)
            {
                StopShake();
                return;
            }

            // The offset is a random point inside a sphere of radius shakeAmount, chosen again
            // every frame.
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
        }
    }

    void StopShake()
    {
        shaking = false;
        camTransform.localPosition = originalPos;
    }

    public void Initialize()
    {
        shaking = false;
    }
}
