/*
 * Plays door sounds for a player standing in its trigger zone: an enter sound after the scene's
 * curtain goes up, and an unlock sound on the hour a timed lock ends. Start registers each
 * listener only when its sound is set; the unlock listener also needs the required upgrade, if one
 * is set. Flags record the subscriptions so OnDisable removes only what was added. The enter
 * listener removes itself after its first call.
 */
using UnityEngine;

public class ScDoorNotification : MonoBehaviour
{
    [Header("OPTIONAL SFXS")]
    [SerializeField] private ScSoundData sfxDoorEnter = null;
    [SerializeField] private ScInformationObjTimed doorLockInfo = null;
    [SerializeField] private ScUpgradeData upgradeDependent = null;
    [SerializeField] private ScSoundData sfxDoorUnlocked = null;

    /// <summary>
    /// Set and cleared by trigger events from objects tagged Player.
    /// </summary>
    private bool playerInZone;

    private ScTime timeManager;
    private ScSceneManager sceneManager;

    private bool subscribeHour;
    private bool subscribeAfterCurtainUp;

    private void OnDisable()
    {
        if (subscribeHour)
        {
            timeManager.HourUpdateListeners -= CheckForDoorUnlockedNotify;
            subscribeHour = false;
        }
        if (subscribeAfterCurtainUp)
        {
            sceneManager.AfterCurtainUpListeners -= CheckForDoorEnterNotify;
            subscribeAfterCurtainUp = false;
        }
    }

    private void Start()
    {
        if (sfxDoorUnlocked != null && PassUpgradeDependencies())
        {
            timeManager = ScGameManager.Instance.GetTimeManager();
            timeManager.HourUpdateListeners += CheckForDoorUnlockedNotify;
            subscribeHour = true;
        }

        if (sfxDoorEnter != null)
        {
            sceneManager = ScGameManager.Instance.GetSceneManager();
            sceneManager.AfterCurtainUpListeners += CheckForDoorEnterNotify;
            subscribeAfterCurtainUp = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerInZone = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerInZone = false;
        }
    }

    private bool PassUpgradeDependencies()
    {
        if (upgradeDependent == null)
        {
            return true;
        }
        // Checked only at Start, so an upgrade completed later has no effect on this instance.
        return ScGameManager.Instance.GetUpgradeManager().IsUpgradeCompleted(upgradeDependent);
    }

    private void CheckForDoorEnterNotify()
    {
        // One-shot: only the first curtain-up after Start can play the sound.
        sceneManager.AfterCurtainUpListeners -= CheckForDoorEnterNotify;
        subscribeAfterCurtainUp = false;

        if (playerInZone)
        {
            sfxDoorEnter.PlaySound();
        }
    }

    private void CheckForDoorUnlockedNotify(float currentHour)
    {
        if (playerInZone)
        {
            // Exact match on the hour; e.g. an end time of 18 plays the sound at hour 18 only if
            // the player is in the zone then. doorLockInfo is read whenever sfxDoorUnlocked is
            // set.
            if (doorLockInfo.GetEndTime() == currentHour)
            {
                sfxDoorUnlocked.PlaySound();
            }
        }
    }
}
