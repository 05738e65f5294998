using UnityEngine;

/// <summary>
/// A light that turns itself on at night and off in the day: registers with the ambience on start,
/// which flips every registered light when it switches (see ScAmbience.AddLightToList).
/// </summary>
public class ScLightAutoSwitch : MonoBehaviour
{
    [SerializeField] private GameObject[] lightObjs;

    private ScAmbience ambience;

    private void Start()
    {
        ambience = ScGameManager.Instance.GetAmbienceController();
        ambience.AddLightToList(this);
        // Applies the current state straight away, because the ambience only calls back when it
        // switches.
        AutoLightChange(ambience.IsAmbienceNight());
    }

    private void OnDestroy()
    {
        // ambience stays null if this object is destroyed before Start runs. In that case nothing
        // was registered.
        if (ambience != null)
        {
            ambience.RemoveLightFromList(this);
        }
    }

    public void AutoLightChange(bool isNight)
    {
        for (int i = 0; i < lightObjs.Length; i++)
        {
            lightObjs[i].SetActive(isNight);
        }
    }
}
