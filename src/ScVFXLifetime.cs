using System.Collections;
using UnityEngine;

/// <summary>
/// A one-shot effect: turned on by StartVFX, it turns itself off again once its lifetime is over.
/// Starting it again while it plays starts it over.
/// </summary>
public class ScVFXLifetime : MonoBehaviour
{
    [SerializeField] private float lifetime;

    private Coroutine lifetimeCoroutine;

    /// <summary>
    /// Unity stops coroutines when the object is deactivated, so the handle is cleared to match.
    /// </summary>
    private void OnDisable()
    {
        lifetimeCoroutine = null;
    }

    public void StartVFX()
    {
        // Switching the object off and on again runs OnDisable and OnEnable, so the effect starts
        // over with a full lifetime.
        if (lifetimeCoroutine != null)
        {
            StopCoroutine(lifetimeCoroutine);
            gameObject.SetActive(false);
        }

        gameObject.SetActive(true);
        lifetimeCoroutine = StartCoroutine(VFXLifetime());
    }

    private IEnumerator VFXLifetime()
    {
        yield return new WaitForSeconds(lifetime);
        lifetimeCoroutine = null;
        gameObject.SetActive(false);
    }
}
