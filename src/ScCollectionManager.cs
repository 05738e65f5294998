/*
 * Tracks museum donations for every configured collection and runs the donation dialogue.
 * SetUpManager builds fresh saves and starts listening for upgrades. LoadSave instead adopts the
 * player save's dictionary, relinks each entry to its data asset, and opens the museum if the
 * museum upgrade is already done. DonateItems marks items as donated, awards any reward whose
 * threshold is now met, and builds donationTextSequence, which NextDonationText plays one box at a
 * time as the UI reports each box finished. Player answers arrive through SingleItemDetails and
 * RegisterContinueNextItem, which append more text to the same sequence while it plays; the
 * subscribe flags let OnDisable detach only the handlers that are still attached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScCollectionManager : MonoBehaviour, IManager
{
    [SerializeField]
    private ScNPCData hermyData; //hermy the hermit crab running the museum
    [SerializeField]
    private ScCollectionData[] collections;
    [SerializeField]
    private ScUpgradeData museumUpgrade;
    [SerializeField]
    private ScWndInventoryDetails inventoryDetails;

    /// <summary>
    /// Cached result of AllCollectionsComplete, refreshed only in LoadSave and DonateItems.
    /// AddDonationContinueToTextSequence reads it to choose between asking for another donation and
    /// saying farewell.
    /// </summary>
    private bool allCollectionsComplete;
    /// <summary>
    /// Keyed by collection saveID. LoadSave replaces this instance with the dictionary from the
    /// player save, so it can hold entries whose IDs match no configured collection.
    /// </summary>
    private Dictionary<string, ScCollectionSave> collectionSaves = new Dictionary<string, ScCollectionSave>();
    private List<ScGeneralText> registerTextSequence = new List<ScGeneralText>();
    private List<ScGeneralText> donationTextSequence = new List<ScGeneralText>();
    /// <summary>
    /// Index of the box last shown from donationTextSequence. It starts at -1 so that the first
    /// NextDonationText call shows entry 0.
    /// </summary>
    private int donationTextIndex = -1;
    /// <summary>
    /// Item description picked during a single-item donation. It is appended to the sequence only
    /// if the player asks for it in SingleItemDetails.
    /// </summary>
    private ScGeneralText singleItemDetails;
    /// <summary>
    /// Set through SetMuseumRegister. RegisterContinueNextItem uses it to reopen the donation
    /// window.
    /// </summary>
    private ScMuseumRegister museumRegister;

    /// <summary>
    /// Reward text gathered by CheckForRewards during one donation or register check: mini
    /// collection rewards go here and whole-collection rewards go in the list below.
    /// ResetRewardsText recreates both lists before each pass.
    /// </summary>
    private List<ScGeneralText> miniCollectionRewardText = new List<ScGeneralText>();
    private List<ScGeneralText> collectionRewardText = new List<ScGeneralText>();

    /// <summary>
    /// Each flag is true while its matching handler is attached, so OnDisable and the handlers
    /// themselves detach it exactly once.
    /// </summary>
    private bool subscribeSingleItemDetails = false;
    private bool subscribeDonateAgain = false;
    private bool subscribeTextEnd = false;
    private bool subscribeTrackerUpgrades = false;

    #region Getters & Setters

    public Dictionary<string, ScCollectionSave> GetCollectionSave()
    {
        return collectionSaves;
    }

    public ScCollectionData[] GetAllCollections()
    {
        return collections;
    }

    /// <summary>
    /// Returns the cached flag without recomputing it.
    /// </summary>
    public bool AreCollectionComplete()
    {
        return allCollectionsComplete;
    }

    #endregion

    /// <summary>
    /// Detaches every handler that is still attached, such as a pending answer listener when the
    /// object is disabled mid-dialogue.
    /// </summary>
    private void OnDisable()
    {
        if (subscribeSingleItemDetails)
        {
            ScUIManager.Instance.OptionSelectedListeners -= SingleItemDetails;
            subscribeSingleItemDetails = false;
        }

        if (subscribeDonateAgain)
        {
            ScUIManager.Instance.OptionSelectedListeners -= RegisterContinueNextItem;
            subscribeDonateAgain = false;
        }

        if (subscribeTextEnd)
        {
            ScUIManager.Instance.TextCompletedListeners -= NextDonationText;
            subscribeTextEnd = false;
        }
        
        if (subscribeTrackerUpgrades)
        {
            ScTrackerManager.Instance.OnUpgradeListeners -= UpgradeCompleted;
            subscribeTrackerUpgrades = false;
        }
    }

    #region On Load & Save

    /// <summary>
    /// New-game path: builds empty saves for all collections, then listens for upgrades so the
    /// museum can open when its upgrade completes.
    /// </summary>
    public void SetUpManager()
    {
        SetUpCollections();
        ScTrackerManager.Instance.OnUpgradeListeners += UpgradeCompleted;
        subscribeTrackerUpgrades = true;
    }

    /// <summary>
    /// Expects collectionSaves to hold none of these saveIDs yet, because SetUpNewCollectionSave
    /// uses Dictionary.Add.
    /// </summary>
    public void SetUpCollections()
    {
        int collectionsCount = collections.Length;

        //Set up all collections
        for (int i = 0; i < collectionsCount; i++)
        {
            SetUpNewCollectionSave(collections[i]);
            // Gives each collection its localized text, looked up by saveID.
            collections[i].SetCollectionText(ScLocalizationManager.Instance.GetCollectionText(collections[i].saveID));
        }
    }

    /// <summary>
    /// Constructing ScCollectionSave builds a mini save for every mini collection, and each of
    /// those marks its items as still needed by the museum. Dictionary.Add throws if a save with
    /// this saveID already exists.
    /// </summary>
    public void SetUpNewCollectionSave(ScCollectionData newCollection)
    {
        ScCollectionSave newCollectionSave = new ScCollectionSave(newCollection);
        collectionSaves.Add(newCollection.saveID, newCollectionSave);
    }

    #endregion

    /// <summary>
    /// Adopts the loaded dictionary, then reconciles it with the configured collections. Missing
    /// collections get fresh saves; existing ones get their data reference restored and their item
    /// lists matched to the current assets. Entries whose IDs match no configured collection are
    /// left in place. Runs as a coroutine and yields once, after all the work is done.
    /// </summary>
    public IEnumerator LoadSave(ScPlayerSave playerSave)
    {
        int collectionsCount = collections.Length;
        collectionSaves = playerSave.GetCollectionSave();

        //Check to see if there is a mini collection that just got added or if all saves have data
        for (int i = 0; i < collectionsCount; i++)
        {
            //There is a new collection
            if (!collectionSaves.ContainsKey(collections[i].saveID))
            {
                this.SetUpNewCollectionSave(collections[i]);
            }
            //Set the data reference in the save to the reference on disk
            else
            {
                collectionSaves[collections[i].saveID].LoadCollectionDataReference(collections[i]);
            }
        }

        // Checks the upgrade state directly, because the loaded save may already have the museum
        // upgrade completed.
        if (ScGameManager.Instance.GetUpgradeManager().IsUpgradeCompleted(museumUpgrade))
        {
            MuseumNowOpen();
        }

        allCollectionsComplete = AllCollectionsComplete();

        yield return null;
    }

    #region Donations

    /// <summary>
    /// Upgrade event handler; it ignores any upgrade other than museumUpgrade.
    /// </summary>
    public void UpgradeCompleted(ScUpgradeData newUpgradeComplete)
    {
        if (newUpgradeComplete == museumUpgrade)
        {
            MuseumNowOpen();
        }
    }

    // Will open the museum when they first run the game or update to the game
    // only after museum upgrade is completed
    public void MuseumNowOpen()
    {
        // Once the museum is open the upgrade listener is no longer needed, so it is detached and
        // its flag cleared.
        ScTrackerManager.Instance.OnUpgradeListeners -= UpgradeCompleted;
        subscribeTrackerUpgrades = false;
        inventoryDetails.museumUnlocked = true;
    }

    /// <summary>
    /// Entry point for a donation. Each item's miniCollectionID must resolve to a mini save,
    /// because the result is used without a null check. Two or more items play the multi start
    /// text, any reward text, then the continue prompt. One item plays a start text, and more text
    /// is added only after the player answers. An empty list plays only the farewell.
    /// </summary>
    public void DonateItems(List<ScItemData> itemsDonated)
    {
        // Clears the previous sequence and reward text so the new donation plays from its first
        // entry.
        donationTextIndex = -1;
        donationTextSequence = new List<ScGeneralText>();
        ResetRewardsText();

        int donationCount = itemsDonated.Count;

        for (int i = 0; i < donationCount; i++)
        {
            //Update the collection that the item is found in
            ScCollectionMiniSave miniCollectionSave = GetMiniCollectionSave(itemsDonated[i].miniCollectionID);
            miniCollectionSave.ItemDonated(itemsDonated[i]);
            // Passing false marks every item in the same group as no longer needed by the museum.
            miniCollectionSave.SetMuseumRefOnItemData(itemsDonated[i], itemsDonated[i].miniCollectionID, false);
            // Reward text accumulates across the loop, so all rewards unlocked by one donation
            // play later in the sequence.
            CheckForRewards(miniCollectionSave);
        }

        if (donationCount > 0)
        {
            //Donations were not null so the collection needs to update
            allCollectionsComplete = AllCollectionsComplete();
            ScTrackerManager.Instance.CollectionUpdated();

            if (donationCount > 1)
            {
                donationTextSequence.Add(hermyData.GetDialogue(MuseumText.donation_multi_start.ToString()));
                AddRewardTextToTextSequence();
                AddDonationContinueToTextSequence();
            }
            else
            {
                //Get Text for Item
                ScCollectionMiniSave miniCollection = GetMiniCollectionSave(itemsDonated[0].miniCollectionID);
                // The details text is held back here and added only if the player says yes in
                // SingleItemDetails.
                singleItemDetails = miniCollection.miniCollectionData.GetMuseumItemText(itemsDonated[0]);

                //If the mini does not have text for this item, there is a default text
                //"things i want tell about this item but i dont know what it does"
                if (singleItemDetails == null)
                {
                    singleItemDetails = GetHermySingleItemDetailsUnknown();
                }

                ScGeneralText donationStart = miniCollection.miniCollectionData.GetMuseumText(MuseumText.donation_single_start);

                //If it does not have custom intro text, use default
                if (donationStart != null)
                {
                    donationTextSequence.Add(donationStart);
                }
                else
                {
                    donationStart = hermyData.GetDialogue(MuseumText.donation_single_start.ToString());
                    donationTextSequence.Add(donationStart);
                }

                // Reward text and the continue prompt are not added yet. SingleItemDetails appends
                // them when the UI reports the selected option.
                ScUIManager.Instance.OptionSelectedListeners += SingleItemDetails;
                subscribeSingleItemDetails = true;
            }
        }
        else
        {
            donationTextSequence.Add(hermyData.GetDialogue(MuseumText.farewell.ToString()));
        }

        // Attached before the first box so that each finished box advances the sequence. Calling
        // NextDonationText directly moves the index from -1 to 0 and shows the first entry.
        ScUIManager.Instance.TextCompletedListeners += NextDonationText;
        subscribeTextEnd = true;
        NextDonationText();
    }

    /// <summary>
    /// Fallback item text. ScMuseumItemObj also uses it when a mini collection has no text for an
    /// item.
    /// </summary>
    public ScGeneralText GetHermySingleItemDetailsUnknown()
    {
        return hermyData.GetDialogue(MuseumText.donation_single_no_details.ToString());
    }

    private void ResetRewardsText()
    {
        miniCollectionRewardText = new List<ScGeneralText>();
        collectionRewardText = new List<ScGeneralText>();
    }

    /// <summary>
    /// Runs the reward check over every mini collection of every configured collection, so rewards
    /// whose thresholds are met but not yet recorded get awarded and their text collected. Parent
    /// collection rewards are checked once per mini collection, but after the first award
    /// HasRewardBeenGiven skips them.
    /// </summary>
    private void CheckIfRewardsMissed()
    {
        ResetRewardsText();

        int collectionCount = collections.Length;

        for (int x = 0; x < collectionCount; x++)
        {
            ScCollectionMiniData[] miniCollections = collections[x].GetAllMiniCollections();
            int miniCount = miniCollections.Length;

            for (int y = 0; y < miniCount; y++)
            {
                ScCollectionMiniSave miniCollectionSave = GetMiniCollectionSave(miniCollections[y].saveID);

                CheckForRewards(miniCollectionSave);
            }
        }
    }

    /// <summary>
    /// Awards each unrecorded reward whose threshold is met. Mini rewards compare the mini's
    /// donated count; parent rewards compare the total donated across all of the parent's minis.
    /// For example, a parent reward needing 10, with minis at 4 and 6 donated, reaches 10 and is
    /// awarded on this call. Recording the reward's saveID is what stops it from being awarded
    /// again.
    /// </summary>
    private void CheckForRewards(ScCollectionMiniSave miniCollectionSave)
    {
        //Check if there are collection rewards
        ScCollectionRewardData[] miniCollectionRewards = miniCollectionSave.miniCollectionData.GetCollectionRewards();
        int collectionRewardCount = miniCollectionRewards.Length;

        for (int y = 0; y < collectionRewardCount; y++)
        {
            if (!miniCollectionSave.HasRewardBeenGiven(miniCollectionRewards[y])
                && miniCollectionSave.GetAmountCollected() >= miniCollectionRewards[y].GetAmtNeededToCollect())
            {
                //HANDLE REWARD!!!
                miniCollectionSave.AwardCollectionReward(miniCollectionRewards[y]);
                // The tracker is told about each reward as it is awarded.
                ScTrackerManager.Instance.CollectionRewardUnlocked(miniCollectionRewards[y]);

                //Add the text for this reward to some list to use later
                ScGeneralText rewardText = miniCollectionSave.miniCollectionData.GetMuseumTextByString(miniCollectionRewards[y].saveID);

                if (rewardText == null)
                {
                    Debug.LogError("K: You are awarding a collection reward that does not" +
                        " have text set up in the collection JSON so no rewards will be given: "
                        + miniCollectionRewards[y].saveID);
                }

                miniCollectionRewardText.Add(rewardText);
            }
        }

        //Check if the Whole Collection is Complete From Mini Item Complete
        ScCollectionData parentCollection = miniCollectionSave.miniCollectionData.GetParentCollection();
        // The parent collection's save must exist, because the result is used directly.
        ScCollectionSave parentCollectionSave = GetCollectionSave(parentCollection.saveID);
        ScCollectionRewardData[] totalCollectionRewards = parentCollection.GetCollectionRewards();
        int totalCollectionRewardsCount = totalCollectionRewards.Length;

        for (int i = 0; i < totalCollectionRewardsCount; i++)
        {
            //Check if the parent collection saw the reward as complete from the item that was donated
            if (!parentCollectionSave.HasRewardBeenGiven(totalCollectionRewards[i])
                && parentCollectionSave.GetTotalAmountCollected() >= totalCollectionRewards[i].GetAmtNeededToCollect())
            {
                //parent collection didn't see it as complete either, lets give them the reward now!
                parentCollectionSave.AwardCollectionReward(totalCollectionRewards[i]);
                ScTrackerManager.Instance.CollectionRewardUnlocked(totalCollectionRewards[i]);

                //Add the text for this reward to some list to use later
                ScGeneralText rewardText = parentCollectionSave.collectionData.GetMuseumTextByString(totalCollectionRewards[i].saveID);

                if (rewardText == null)
                {
                    Debug.LogError("K: You are awarding a collection reward that does not" +
                        " have text set up in the collection JSON so no rewards will be given: "
                        + totalCollectionRewards[i].saveID);
                }
                
                collectionRewardText.Add(rewardText);
            }
        }
    }

    /// <summary>
    /// Answer handler for the single-item question. It detaches itself first so that later option
    /// selections do not reach it. Any option other than 2 skips the item details, but reward text
    /// and the continue prompt are still added.
    /// </summary>
    public void SingleItemDetails(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= SingleItemDetails;
        subscribeSingleItemDetails = false;

        //Yes I want to know
        if (optionSelected == 2)
        {
            donationTextSequence.Add(singleItemDetails);
        }

        AddRewardTextToTextSequence();
        AddDonationContinueToTextSequence();
    }

    #region Save Donation Text Sequence

    /// <summary>
    /// Appends mini collection reward text before whole-collection reward text, each in the order
    /// the rewards were awarded.
    /// </summary>
    public void AddRewardTextToTextSequence()
    {
        int miniCollectionRewardCount = miniCollectionRewardText.Count;

        for (int i = 0; i < miniCollectionRewardCount; i++)
        {
            donationTextSequence.Add(miniCollectionRewardText[i]);
        }

        int collectionRewardCount = collectionRewardText.Count;

        for (int i = 0; i < collectionRewardCount; i++)
        {
            donationTextSequence.Add(collectionRewardText[i]);
        }
    }

    /// <summary>
    /// Uses the cached allCollectionsComplete flag. If anything is left to collect, the continue
    /// prompt is added and RegisterContinueNextItem waits for the answer; otherwise only the
    /// farewell is added.
    /// </summary>
    private void AddDonationContinueToTextSequence()
    {
        if (!allCollectionsComplete)
        {
            donationTextSequence.Add(hermyData.GetDialogue(MuseumText.donation_continue.ToString()));
            ScUIManager.Instance.OptionSelectedListeners += RegisterContinueNextItem;
            subscribeDonateAgain = true;
        }
        else
        {
            donationTextSequence.Add(hermyData.GetDialogue(MuseumText.farewell.ToString()));
        }
    }

    /// <summary>
    /// Answer handler for the continue prompt; it detaches itself first. A yes answer needs
    /// SetMuseumRegister to have been called earlier, because museumRegister is used directly.
    /// </summary>
    public void RegisterContinueNextItem(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= RegisterContinueNextItem;
        subscribeDonateAgain = false;

        //Customer says yes, ill donate again!
        if (optionSelected == 2)
        {
            //Open the museum window again and start interacting with it again!
            museumRegister.OpenMuseumWindow();
        } 
        else //Customer says no
        {
            donationTextSequence.Add(hermyData.GetDialogue(MuseumText.farewell.ToString()));
        }
    }
    #endregion

    #region Text Sequence

    /// <summary>
    /// Called once per finished text box. It checks Count on every call, so text that the answer
    /// handlers append while the sequence plays is still shown. For example, with three entries the
    /// calls show entries 0, 1 and 2, and the fourth call finds index 3 past the end and detaches
    /// itself.
    /// </summary>
    public void NextDonationText()
    {
        donationTextIndex++;

        if (donationTextSequence.Count > donationTextIndex)
        {
            ScUIManager.Instance.CreateTextBox(donationTextSequence[donationTextIndex], hermyData);
        }
        else
        {
            ScUIManager.Instance.TextCompletedListeners -= NextDonationText;
            subscribeTextEnd = false;
        }
    }

    /// <summary>
    /// Returns false when the mini collection cannot be found.
    /// </summary>
    public bool ItemHasBeenDonated(string miniCollectionID, ScItemData itemToCheck)
    {
        ScCollectionMiniSave miniCollectionSave = GetMiniCollectionSave(miniCollectionID);

        if (miniCollectionSave != null)
        {
            return miniCollectionSave.IsItemDonated(itemToCheck);
        }

        return false;
    }

    #endregion
    #endregion

    public void SetMuseumRegister(ScMuseumRegister register)
    {
        museumRegister = register;
    }

    #region Get Register Text

    /// <summary>
    /// Builds the museum register greeting. As a side effect, missed rewards are awarded. If there
    /// are any, the greeting lists their text and ends with the end line or the continue line,
    /// depending on a fresh AllCollectionsComplete check. With no missed rewards it is a single
    /// line: the complete greeting or the donor greeting.
    /// </summary>
    public List<ScGeneralText> GetRegisterText()
    {
        registerTextSequence = new List<ScGeneralText>();
        CheckIfRewardsMissed();
        ScGeneralText greeting;

        if (miniCollectionRewardText.Count > 0 || collectionRewardText.Count > 0)
        {
            greeting = hermyData.GetDialogue(MuseumText.greeting_rewards_miss.ToString());
            registerTextSequence.Add(greeting);

            int miniCollectionRewardCount = miniCollectionRewardText.Count;

            for (int i = 0; i < miniCollectionRewardCount; i++)
            {
                registerTextSequence.Add(miniCollectionRewardText[i]);
            }

            int collectionRewardCount = collectionRewardText.Count;

            for (int i = 0; i < collectionRewardCount; i++)
            {
                registerTextSequence.Add(collectionRewardText[i]);
            }

            if (AllCollectionsComplete())
            {
                registerTextSequence.Add(hermyData.GetDialogue(MuseumText.greeting_rewards_end.ToString()));
            }
            else
            {
                registerTextSequence.Add(hermyData.GetDialogue(MuseumText.greeting_rewards_continue.ToString()));
            }
        }
        else if (AllCollectionsComplete())
        {
            greeting = hermyData.GetDialogue(MuseumText.greeting_complete.ToString());
            registerTextSequence.Add(greeting);
        }
        else
        {
            greeting = hermyData.GetDialogue(MuseumText.greeting_donor.ToString());
            registerTextSequence.Add(greeting);
        }

        return registerTextSequence;
    }

    #endregion

    #region Collection Data Access
    /// <summary>
    /// Returns null, with a warning, when no save has this ID.
    /// </summary>
    public ScCollectionSave GetCollectionSave(string collectionID)
    {
        if (collectionSaves.ContainsKey(collectionID))
        {
            return collectionSaves[collectionID];
        }

        Debug.LogWarning("K: You are requesting a collection save that can not be found in the save list: " + collectionID);
        return null;
    }

    /// <summary>
    /// Scans every collection save for one that owns this mini collection ID, and the first match
    /// wins. Returns null with a warning if no save owns it.
    /// </summary>
    public ScCollectionMiniSave GetMiniCollectionSave(string miniCollectionID)
    {
        foreach (ScCollectionSave originalCollectionSave in collectionSaves.Values)
        {
            //Is this collection in this collection save
            if (originalCollectionSave.IsMiniCollectionPartOfCollection(miniCollectionID))
            {
                return originalCollectionSave.GetMiniCollectionSave(miniCollectionID);
            }
        }

        Debug.LogWarning("K: You are requesting a mini collection that does not " +
            "have a master collection assigned and can not be found in the save list: " + miniCollectionID);
        return null;
    }

    /// <summary>
    /// Checks only the configured collections, not every entry in collectionSaves. With no
    /// collections configured it returns true.
    /// </summary>
    public bool AllCollectionsComplete()
    {
        //for each collection, see if the count amount equals amount needed to complete collection
        int countCollection = collections.Length;

        for (int c = 0; c < countCollection; c++)
        {
            if (!GetCollectionSave(collections[c].saveID).IsCollectionComplete())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sums across every entry in collectionSaves, including any loaded entries that match no
    /// configured collection.
    /// </summary>
    public int AmountInAllCollections()
    {
        int collectionAmount = 0;

        foreach (ScCollectionSave collectionSave in collectionSaves.Values)
        {
            collectionAmount += collectionSave.GetTotalAmountCollected();
        }

        return collectionAmount;
    }

    public int AmountInMiniCollection(ScCollectionMiniData miniCollectionOnly)
    {
        return GetMiniCollectionSave(miniCollectionOnly.saveID).GetAmountCollected();
    }
    #endregion

    #region Donate Everything Debug

    /// <summary>
    /// Flattens all mini collections of all configured collections, in configuration order.
    /// </summary>
    public List<ScCollectionMiniData> DebugGetAllMiniCollectionsData()
    {
        List<ScCollectionMiniData> allMiniCollections = new List<ScCollectionMiniData>();

        int collectionCount = collections.Length;

        for (int i = 0; i < collectionCount; i++)
        {
            ScCollectionMiniData[] thisCollectionMini = collections[i].GetAllMiniCollections();
            int miniCount = thisCollectionMini.Length;

            for (int x = 0; x < miniCount; x++)
            {
                allMiniCollections.Add(thisCollectionMini[x]);
            }
        }

        return allMiniCollections;
    }

    /// <summary>
    /// Passes each mini collection's full item count, so every item is marked as donated.
    /// </summary>
    public void DebugDonationMuseumAll()
    {
        List<ScCollectionMiniData> allMiniCollections = DebugGetAllMiniCollectionsData();
        int collectionCount = allMiniCollections.Count;

        for (int i = 0; i < collectionCount; i++)
        {
            ScCollectionMiniSave miniSave = GetMiniCollectionSave(allMiniCollections[i].saveID);
            int itemCount = allMiniCollections[i].GetItemsToCollect().Length;
            DebugDonationMuseumMiniCollection(allMiniCollections[i], itemCount);
        }
    }

    /// <summary>
    /// Marks the first numberToUnlock items of the mini collection as donated, stopping at the item
    /// count. It skips the reward check, tracker update and allCollectionsComplete refresh that
    /// DonateItems performs; GetRegisterText later picks up any missed rewards.
    /// </summary>
    public void DebugDonationMuseumMiniCollection(ScCollectionMiniData miniCollection, int numberToUnlock)
    {
        ScCollectionMiniSave miniSave = GetMiniCollectionSave(miniCollection.saveID);
        ScItemData[] itemDatas = miniSave.miniCollectionData.GetItemsToCollect();

        for (int i = 0; i < numberToUnlock; i++)
        {
            if (i < itemDatas.Length)
            {
                miniSave.ItemDonated(itemDatas[i]);
                miniSave.SetMuseumRefOnItemData(itemDatas[i], itemDatas[i].miniCollectionID, false);
            }
        }
    }
    #endregion
}
