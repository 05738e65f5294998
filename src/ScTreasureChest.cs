/*
 * Treasure chest on a planet map level, whose opened state is kept in the location save for the
 * current level. Opening it marks the treasure collected, swaps the sprite and shows each loot
 * item in turn. AwardTreasure runs once directly and then on each text-completed event, advancing
 * an index until the loot runs out. After the last item, or if the object is disabled midway, the
 * listener is removed and the location manager checks whether exploration is complete.
 */
using UnityEngine;

public class ScTreasureChest : ScEnvironObjBhvr
{
    [SerializeField] private Sprite unopenedChest = null;
    [SerializeField] private Sprite openedChest = null;

    [SerializeField] private ScSoundData sfxOpenChest = null;

    private ScLocationManager locManager;
    private ScLocationSave locationSave;
    private ScTreasureChestSave treasureSave;
    private int currentLevel;

    private int treasureIndex;
    private ScLoot[] treasure;

    private bool subscribeText;

    private void OnDisable()
    {
        /// Should only happen if new scene is loaded while loading all the loots in a chest.
        if (subscribeText)
        {
            // Removes the listener and runs the completion check even though not every loot item
            // was shown.
            CheckForFinalExploreLevelAward();
        }
    }

    protected override void SetUpInheritingClass()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
        locationSave = locManager.GetCurLocationSave();
        currentLevel = locManager.GetCurrentPlanetMapLevel();
        treasureSave = locationSave.GetTreasureSave(currentLevel);

        // Chests take no tool actions.
        allowToolActions = false;

        if (treasureSave.HasCollected())
        {
            spriteRenderer.sprite = openedChest;
        }
        else
        {
            spriteRenderer.sprite = unopenedChest;
        }
    }

    public override void InteractPrimary()
    {
        if (!treasureSave.HasCollected()) // Not collected treasure
        {
            // Starts at -1 because AwardTreasure increments before reading, so the first call
            // shows item 0.
            treasureIndex = -1;
            treasure = mapObjData.GetTreasureItems();

            // Marked collected before any loot is shown, so a chest left midway still shows as
            // opened later.
            treasureSave.CollectTreasure();
            spriteRenderer.sprite = openedChest;

            if (sfxOpenChest != null)
            {
                sfxOpenChest.PlaySound();
            }
            ScUIManager.Instance.TextCompletedListeners += AwardTreasure;
            subscribeText = true;

            AwardTreasure();
        }
    }

    /// <summary>
    /// Overridden so projectile hits have no effect on the chest.
    /// </summary>
    public override void ProjectileHitEnvironmentObj(float damageAmt)
    {
        // do nothing
    }

    // Used in text listener
    public void AwardTreasure()
    {
        treasureIndex++;

        // E.g. with 2 items, the first two calls show indexes 0 and 1, and the third call, at
        // index 2, ends the sequence.
        if (treasureIndex < treasure.Length)
        {
            ScUIManager.Instance.CreateTextBoxForLoot(treasure[treasureIndex], TrackAction.Found, BoxType.Reward);
        }
        else
        {
            CheckForFinalExploreLevelAward();
        }
    }

    private void CheckForFinalExploreLevelAward()
    {
        ScUIManager.Instance.TextCompletedListeners -= AwardTreasure;
        subscribeText = false;

        ScGameManager.Instance.GetLocationManager().CheckForExplorationComplete();
    }
}
