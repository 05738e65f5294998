/*
 * Applies the relic-appear sound settings to a local audio source and plays it when
 * PlaySFXRelicAppear is called.
 */
using UnityEngine;

public class ScRelicPieceAnimReceiver : MonoBehaviour
{
    [SerializeField]    private ScSoundData sfxRelicAppear;
    [SerializeField]    private AudioSource localSFXRelicAppear;


    public void PlaySFXRelicAppear()
    {
        sfxRelicAppear.SetUpLocalSound(localSFXRelicAppear);
        localSFXRelicAppear.Play();
    }

}
