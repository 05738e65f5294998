/*
 * Sets up the relic on Start from the navigation save. The saved relic-piece index drives the
 * animator's relicPiece parameter and, through the ScRelicObj on the same object, which piece
 * sprites are shown. It also binds three sound definitions to their local audio sources so the
 * play methods can call those sources directly.
 */
using UnityEngine;

public class ScRelic : MonoBehaviour
{
    [SerializeField] private ScSoundData sfxWindUp;
    [SerializeField] private AudioSource localSFXWindUp;
    [SerializeField] private ScSoundData sfxInteractSuccess;
    [SerializeField] private AudioSource localSFXSuccess;
    [SerializeField] private ScSoundData sfxInteractFail;
    [SerializeField] private AudioSource localSFXFail;
    
    [SerializeField] private Animator relicAnim;
    
    private ScRelicObj relicObj;

    private ScLocationManager locManager;
    private ScNavigationSave navSave;

    /// <summary>
    /// Read by ScRelicObj to choose between the regular and the final cinematic; it is set from the
    /// save in Start and not changed here.
    /// </summary>
    [HideInInspector] public int curRelicIndex;

    private void Start()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
        navSave = locManager.GetNavigationSave();

        curRelicIndex = navSave.GetRelicPiecesIndex();
        
        relicAnim.SetInteger("relicPiece", curRelicIndex);

        SetUpLocalAudio();

        relicObj = GetComponent<ScRelicObj>();
        if (relicObj != null)
        {
            relicObj.SetUpLocalAudio();
            relicObj.UnlockRelicPieces(curRelicIndex);
        }
    }

    /// <summary>
    /// Each sound definition configures its own AudioSource; the Play methods below assume this has
    /// run.
    /// </summary>
    public void SetUpLocalAudio()
    {   
        sfxWindUp.SetUpLocalSound(localSFXWindUp);
        sfxInteractSuccess.SetUpLocalSound(localSFXSuccess);
        sfxInteractFail.SetUpLocalSound(localSFXFail);
    }
    
    public void PlayRelicWindUp()
    {
        localSFXWindUp.Play();
    }

    public void PlayRelicSuccess()
    {
        localSFXSuccess.Play();
    }

    public void PlayRelicFail()
    {
        localSFXFail.Play();
    }
}
