/*
 * Shakes the object by adding random X and Y offsets of up to magnitude each frame for duration
 * seconds, in a coroutine that ShakeCamera starts.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float duration = .3f;
    public float magnitude = .3f;

    public void ShakeCamera()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
        {
            transform.position += new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
            yield return null;
        }
    }
}
