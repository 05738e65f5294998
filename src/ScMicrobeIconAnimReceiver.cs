/*
 * Plays the microbe icon's found, nearby and fail sounds through parameterless public methods, a
 * form Unity animation events can call.
 */
using UnityEngine;

public class ScMicrobeIconAnimReceiver : MonoBehaviour {
    [SerializeField] private ScSoundData sfxMicrobeFound;
    [SerializeField] private ScSoundData sfxMicrobeNearby;
    [SerializeField] private ScSoundData sfxMicrobeFail;

    public void PlaySFXFound() {
        sfxMicrobeFound.PlaySound();
    }
    public void PlaySFXNearby() {
        sfxMicrobeNearby.PlaySound();
    }
    public void PlaySFXFail() {
        sfxMicrobeFail.PlaySound();
    }
}
