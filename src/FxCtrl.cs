using System.Collections;
using UnityEngine;

/// <summary>
/// An effect object: shown on startFx and removed after its duration.
/// </summary>
public class FxCtrl : MonoBehaviour
{
    public float defaultDuration = 1f;

    public void startFx(float duration = 0f)
    {
        gameObject.SetActive(true);
        // 0 means the effect's own short default.
        StartCoroutine(aDestroyFx(duration > 0 ? duration : defaultDuration));
    }

    IEnumerator aDestroyFx(float duration)
    {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }
}
