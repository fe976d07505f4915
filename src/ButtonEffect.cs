/*
 * Scales a UI object up while it is pressed and back down on release along an ease-out curve, with
 * each new animation cancelling any running one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class ButtonEffect : MonoBehaviour
{
    public Vector3 scaleSize = new Vector3(1.1f, 1.1f, 1.0f);

    Vector3 normalSize;
    int index;

    void Start()
    {
        normalSize = transform.localScale;
    }

    ///On Pointer Effect Coroutine
    public void OnPointerDown()
    {
        StartCoroutine(Scale(0.30f, normalSize, scaleSize));
    }

    public void OnPointerUp()
    {
        StartCoroutine(Scale(0.20f, transform.localScale, normalSize));
    }

    IEnumerator Scale(float duration, Vector3 from, Vector3 to)
    {
        // Each call takes a fresh index, and an older coroutine sees the changed index and exits,
        // so press and release animations never overlap.
        index += 1;
        int cindex = index;
        float starttime = Time.time;
        bool _running = true;

        while (_running && cindex == index)
        {
            transform.localScale = Vector3.Lerp(from, to, EaseOutExpo(0, 1, (Time.time - starttime) / duration));
            // The curve only reaches 1 - 2^-10 at value 1, so the final scale is set to the target
            // exactly.
            if (Time.time - starttime >= duration)
            {
                _running = false;
                transform.localScale = to;
            }

            yield return 0;
        }
    }

    ///Easing Equation Function for Ease Out Expo: returns Float
    float EaseOutExpo(float start, float end, float value)
    {
        end -= start;
        return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
    }
}
