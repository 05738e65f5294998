/*
 * Interaction for the relic. Until the last piece sprite is enabled, an accepted item leads to a
 * confirmation; confirming and a successful put-into animation queue the regular or final relic
 * cinematic. Anything else locks controls and plays the fail animation. Once complete, the relic
 * acts as a portal: confirming and then finishing the dialogue triggers the linked door, and on
 * curtain-down the location manager switches between the grey and utopia planets. Each callback
 * removes its own subscription; the four flags let OnDisable undo any still pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(ScRelic))]
public class ScRelicObj : ScInteractable
{
    [SerializeField] private string confirmKey;
    [SerializeField] private string relicFailKey;
    [SerializeField] private string portalPresentKey;
    [SerializeField] private string portalPastKey;
    
    [SerializeField] private Animator relicAnim;
    [SerializeField] private ScRelic relic;
    [SerializeField] private ScItemData[] acceptedItems;
    [SerializeField] private SpriteRenderer[] relicPieces;

    [SerializeField] private ScCinematicData relicCine;
    [SerializeField] private ScCinematicData finalRelicCine;

    [SerializeField] private ScDoor relicDoor;
    [SerializeField] private ScLocationData greyPlanetLoc;
    [SerializeField] private ScLocationData utopiaPlanetLoc;
    
    private ScSceneManager sceneManager;
    /// <summary>
    /// Set by SetUpPortal from the active scene name and read later by SwitchPlanetLocations to
    /// pick the other planet.
    /// </summary>
    private bool onUtopia;
    
    private bool subscribeRelicPieceConfirm;
    private bool subscribeChangeSceneConfirm;
    private bool subscribeChangeScene;
    private bool subscribeCurtainDown;
    
    private void OnDisable()
    {
        if (subscribeRelicPieceConfirm)
        {
            ScUIManager.Instance.OptionSelectedListeners -= AddRelicConfirmation;
            subscribeRelicPieceConfirm = false;
        }
        
        if (subscribeChangeSceneConfirm)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ChangeSceneConfirmation;
            subscribeChangeSceneConfirm = false;
        }
        
        if (subscribeChangeScene)
        {
            ScUIManager.Instance.TextCompletedListeners -= RelicChangeScenes;
            subscribeChangeScene = false;
        }
        
        if (subscribeCurtainDown)
        {
            sceneManager.AfterCurtainDownListeners -= SwitchPlanetLocations;
            subscribeCurtainDown = false;
        }
    }

    public void SetUpLocalAudio()
    {
        
    }
    
    /// <summary>
    /// Piece i is shown when relicIndex &gt; i. Example: relicIndex 3 with five pieces shows pieces
    /// 0, 1 and 2 and hides 3 and 4.
    /// </summary>
    public void UnlockRelicPieces(int relicIndex)
    {
        for (int i = 0; i < relicPieces.Length; i++)
        {
            relicPieces[i].enabled = relicIndex > i;
        }
    }
    
    public override void InteractPrimary()
    {
        InteractWithRelic();
    }

    public override void InteractSecondary()
    {
        InteractWithRelic();
    }

    /// <summary>
    /// Completion is read from the last piece sprite. By UnlockRelicPieces' rule, it is enabled
    /// only when relicIndex is at least the piece count, which also enables every earlier piece.
    /// </summary>
    private void InteractWithRelic()
    {
        // Open dialogue to activated relic teleporter
        if (relicPieces[relicPieces.Length - 1].enabled)
        {
            SetUpPortal();
            return;
        }
        
        ScItemSave _item = ScPlayerEquippedManager.Instance.GetEquipItem();

        if (_item.item != null)
        {
            // A match with any one entry of acceptedItems is enough to ask for confirmation.
            for (int i = 0; i < acceptedItems.Length; i++)
            {
                if (acceptedItems[i] == _item.item)
                {
                    RelicAdd();
                    return;
                }
            }
            
            RelicFail();
        }
        else
        {
            RelicFail();
        }
    }
    
    private void SetUpPortal()
    {
        string relicPortalText = portalPastKey;

        onUtopia = false;
        
        // Compares against the scene enum's string form. Only LocationUtopiaCenter counts as being
        // on utopia, and then portalPresentKey is shown instead of portalPastKey.
        if (ScGameManager.Instance.GetSceneManager().GetActiveSceneName() == SceneName.LocationUtopiaCenter.ToString())
        {
            relicPortalText = portalPresentKey;
            onUtopia = true;
        }

        ScUIManager.Instance.CreateTextBox(relicPortalText);

        ScUIManager.Instance.OptionSelectedListeners += ChangeSceneConfirmation;
        subscribeChangeSceneConfirm = true;
    }

    private void RelicAdd()
    {
        ScUIManager.Instance.CreateTextBox(confirmKey);
        
        ScUIManager.Instance.OptionSelectedListeners += AddRelicConfirmation;
        subscribeRelicPieceConfirm = true;
    }

    private void RelicFail()
    {
        ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
        
        // The bool prevents restarting the fail animation while one is playing. RelicFailFinished
        // clears it, shows the fail text and releases the lock taken here.
        if (!relicAnim.GetBool("isRelicFail"))
        {
            relicAnim.SetBool("isRelicFail", true);
        }
    }

    public void AddRelicConfirmation(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= AddRelicConfirmation;
        subscribeRelicPieceConfirm = false;
        
        if (optionSelected == 2)
        {
            StartCoroutine(PutPieceIntoRelic());
        }
    }
    
    public void ChangeSceneConfirmation(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= ChangeSceneConfirmation;
        subscribeChangeSceneConfirm = false;
        
        if (optionSelected == 2)
        {
            // The scene change waits for the current text box to finish through
            // TextCompletedListeners, instead of running on the answer itself.
            ScUIManager.Instance.TextCompletedListeners += RelicChangeScenes;
            subscribeChangeScene = true;
        }
    }
    
    public void RelicChangeScenes()
    {
        ScUIManager.Instance.TextCompletedListeners -= RelicChangeScenes;
        subscribeChangeScene = false;
        
        // Stored in the field because SwitchPlanetLocations and OnDisable both unsubscribe through
        // it.
        sceneManager = ScGameManager.Instance.GetSceneManager();
        sceneManager.AfterCurtainDownListeners += SwitchPlanetLocations;
        subscribeCurtainDown = true;

        // Triggers the linked door's primary interaction; the planet switch waits for the
        // curtain-down event subscribed above.
        relicDoor.InteractPrimary();
    }

    public void SwitchPlanetLocations()
    {
        sceneManager.AfterCurtainDownListeners -= SwitchPlanetLocations;
        subscribeCurtainDown = false;
        
        ScLocationManager locationManager = ScGameManager.Instance.GetLocationManager();

        // Goes to the planet opposite the one SetUpPortal detected.
        if (onUtopia)
        {
            locationManager.SwitchPlanets(greyPlanetLoc);
        }
        else
        {
            locationManager.SwitchPlanets(utopiaPlanetLoc);
        }
    }

    /// <summary>
    /// The cinematic is only added to the save list, not played here.
    /// </summary>
    private IEnumerator PutPieceIntoRelic()
    {
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(1);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            // Example: curRelicIndex 2 queues relicCine, while 4 or more queues finalRelicCine.
            // The index is the value ScRelic read in Start, and nothing here increments it.
            if (relic.curRelicIndex < 4)
            {
                ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(relicCine);
            }
            else
            {
                ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(finalRelicCine);
            }
        }
    }

    public void RelicFailFinished()
    {
        relicAnim.SetBool("isRelicFail", false);
        ScUIManager.Instance.CreateTextBox(relicFailKey);
        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
    }

    public void PlayAmbience()
    {
    }

    public void PlayerOutOfRange()
    {
    }
}
