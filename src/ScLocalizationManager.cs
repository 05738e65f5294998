/*
 * Loads every category of localized text for one language and serves it by key. SetUpManager
 * registers the singleton, may seed the saved language from Steam for a new user, then resolves
 * that language to one ScLocalizationData entry and calls SetLanguage. SetLanguage empties
 * fourteen dictionaries, deserializes each category's JSON TextAsset into a list and indexes it by
 * that category's key. ChangeLanguage reruns the same resolve-and-load path only when the language
 * actually differs. The Get methods read those dictionaries, log a warning through MissingText
 * when a key is absent, and return null, except the item and NPC lookups, which substitute a
 * fallback entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class ScLocalizationManager: MonoBehaviour, IManager {
    #region Singleton

    public static ScLocalizationManager Instance { get; set; }

    #endregion


    /// <summary>
    /// One dictionary per text category, keyed by the key field of each entry; all are rebuilt
    /// together in SetLanguage, so their contents always belong to the same language.
    /// </summary>
    private Dictionary<string, ScGeneralText> genTextDict = new Dictionary<string, ScGeneralText>();
    private Dictionary<string, ScItemText> itemTextDict = new Dictionary<string, ScItemText>();
    private Dictionary<string, ScAchievementText> achieveTextDict = new Dictionary<string, ScAchievementText>();
    private Dictionary<string, ScAnimalText> animalTextDict = new Dictionary<string, ScAnimalText>();
    private Dictionary<string, ScCollectionText> collectionTextDict = new Dictionary<string, ScCollectionText>();
    private Dictionary<string, ScCinematicText> cineTextDict = new Dictionary<string, ScCinematicText>();
    private Dictionary<string, ScEmailText> emailTextDict = new Dictionary<string, ScEmailText>();
    private Dictionary<string, ScEventText> eventTextDict = new Dictionary<string, ScEventText>();
    private Dictionary<string, ScLibraryText> libraryTextDict = new Dictionary<string, ScLibraryText>();
    private Dictionary<string, ScLocationText> locationTextDict = new Dictionary<string, ScLocationText>();
    private Dictionary<string, ScNPCText> npcTextDict = new Dictionary<string, ScNPCText>();
    private Dictionary<string, ScQuestText> questTextDict = new Dictionary<string, ScQuestText>();
    private Dictionary<string, ScUpgradeText> upgradeTextDict = new Dictionary<string, ScUpgradeText>();
    private Dictionary<string, ScUIText> uiTextDict = new Dictionary<string, ScUIText>();

    /// <summary>
    /// Set in the Inspector; the first element is what GetMatchingLocalizationData falls back to,
    /// so the array must not be empty.
    /// </summary>
    [SerializeField] private ScLocalizationData[] supportedLanguagesData;
    private Language language;
    private ScLocalizationData activeLocalizationData;

    /// <summary>
    /// Each holds the asset most recently loaded for its category; SetLanguage reassigns them on
    /// every call. NPC text has no field because it comes as an array of assets.
    /// </summary>
    private TextAsset generalJSON;
    private TextAsset itemJSON;
    private TextAsset achievementJSON;
    private TextAsset animalJSON;
    private TextAsset collectionJSON;
    private TextAsset cineJSON;
    private TextAsset emailJSON;
    private TextAsset eventJSON;
    private TextAsset libraryJSON;
    private TextAsset locationJSON;
    private TextAsset questJSON;
    private TextAsset upgradeJSON;
    private TextAsset uiJSON;

    public void SetUpManager() {
        // A second instance destroys its own GameObject and leaves the existing Instance in place.
        if(Instance != null && Instance != this) {
            Destroy(this.gameObject);
        }
        else {
            Instance = this;
        }

        // Check if new user, because on startup before the player hs this saved the game will think languages was turned off and turn off all text.
        if(ScPlayerPrefsManager.newUser) {
            // Check for steam language.
            ScSteamIntegration steamInt = ScGameManager.Instance.GetSteamIntegration();
            // Only a new user connected to Steam reaches this switch, and nothing here stops the
            // saved language being read below when Steam is not connected.
            if (steamInt.IsConnectedToSteam()) {
                string steamLanguage = steamInt.GetSteamLangauage();
                switch (steamLanguage)
                {
                    // An empty Steam language leaves the saved setting as it is; "english" and any
                    // other value both store English.
                    case (""):
                        break;

                    case ("english"):
                        ScPlayerPrefsManager.SetLanguage(Language.English);
                        break;

                    default:
                        ScPlayerPrefsManager.SetLanguage(Language.English);
                        break;
                }
            }
        }

        // The saved value is cast to the Language enum, so it must match one of its members to
        // resolve to a supported entry.
        language = (Language)ScPlayerPrefsManager.GetLanguage();
        activeLocalizationData = GetMatchingLocalizationData();
        SetLanguage();
    }


    public ScLocalizationData GetMatchingLocalizationData() {
        // Linear search that returns the first entry whose language matches; with no match it logs
        // a warning and returns element 0.
        for(int i = 0; i < supportedLanguagesData.Length; i++) {
            if(supportedLanguagesData[i].GetLanguage() == language) {
                return supportedLanguagesData[i];
            }
        }
        Debug.LogWarning ("K: Could not find matching localization data for the language you are setting: " + language.ToString() + ". Add the localization data for this language to the supported languages on the Localization Manager. Defaulting to English.");
        return supportedLanguagesData[0];
    }


    public void ChangeLanguage(Language languageToChange) {
        // Calling this with the language already active does nothing, so the dictionaries are not
        // cleared and reloaded needlessly.
        if(language != languageToChange) {
            language = languageToChange;
            activeLocalizationData = GetMatchingLocalizationData();
            SetLanguage();
        }
    }


    public void SetLanguage() {
        // Clearing first is required because Dictionary.Add throws on a key that is already
        // present, so keys from the previous language would otherwise collide.
        genTextDict.Clear();
        itemTextDict.Clear();
        achieveTextDict.Clear();
        animalTextDict.Clear();
        collectionTextDict.Clear();
        cineTextDict.Clear();
        emailTextDict.Clear();
        eventTextDict.Clear();
        libraryTextDict.Clear();
        locationTextDict.Clear();
        npcTextDict.Clear();
        questTextDict.Clear();
        upgradeTextDict.Clear();
        uiTextDict.Clear();

        generalJSON = activeLocalizationData.GetGeneralText();
        // Each category's TextAsset must hold a JSON array. Within one category a duplicate or
        // null key makes Add throw, which ends the method and leaves every category below it
        // empty.
        List<ScGeneralText> generalList = JsonConvert.DeserializeObject<List<ScGeneralText>>(generalJSON.ToString());
        for(int i = 0; i < generalList.Count; i++) {
            genTextDict.Add(generalList[i].Key, generalList[i]);
        }

        itemJSON = activeLocalizationData.GetItemText();
        List<ScItemText> itemList = JsonConvert.DeserializeObject<List<ScItemText>>(itemJSON.ToString());
        for (int i = 0; i < itemList.Count; i++) {
            itemTextDict.Add(itemList[i].ItemKey, itemList[i]);
        }


        cineJSON = activeLocalizationData.GetCineText();
        List<ScCinematicText> cineList = JsonConvert.DeserializeObject<List<ScCinematicText>>(cineJSON.ToString());
        for (int i = 0; i < cineList.Count; i++) {
            cineTextDict.Add(cineList[i].CineKey, cineList[i]);
        }


        questJSON = activeLocalizationData.GetQuestText();
        List<ScQuestText> questList = JsonConvert.DeserializeObject<List<ScQuestText>>(questJSON.ToString());
        for (int i = 0; i < questList.Count; i++) {
            questTextDict.Add (questList [i].QuestKey, questList [i]);
        }


        emailJSON = activeLocalizationData.GetEmailText();
        List<ScEmailText> emailList = JsonConvert.DeserializeObject<List<ScEmailText>> (emailJSON.ToString ());
        for (int i = 0; i < emailList.Count; i++) {
            emailTextDict.Add(emailList[i].EmailKey, emailList[i]);
        }

        eventJSON = activeLocalizationData.GetEventText();
        List<ScEventText> eventList = JsonConvert.DeserializeObject<List<ScEventText>> (eventJSON.ToString ());
        for (int i = 0; i < eventList.Count; i++) {
            eventTextDict.Add(eventList[i].EventKey, eventList[i]);
        }

        // Every NPC has its own asset. Only element 0 of each deserialized list is stored, under
        // its NpcSaveID, so each asset must contain at least one entry.
        TextAsset[] npcListJSON = activeLocalizationData.GetNPCText();
        for(int i = 0; i < npcListJSON.Length; i++) {
            List<ScNPCText> npcList = JsonConvert.DeserializeObject<List<ScNPCText>>(npcListJSON[i].ToString());
            npcTextDict.Add(npcList[0].NpcSaveID, npcList[0]);
        }

        locationJSON = activeLocalizationData.GetLocationsText();
        List<ScLocationText> locationList = JsonConvert.DeserializeObject<List<ScLocationText>> (locationJSON.ToString ()); 
        for (int i = 0; i < locationList.Count; i++) {
            locationTextDict.Add(locationList[i].LocationKey, locationList[i]);
        }


        upgradeJSON = activeLocalizationData.GetUpgradesText();
        List<ScUpgradeText> upgradeList = JsonConvert.DeserializeObject<List<ScUpgradeText>>(upgradeJSON.ToString());
        for (int i = 0; i < upgradeList.Count; i++) {
            upgradeTextDict.Add(upgradeList[i].UpgradeKey, upgradeList[i]);
        }

        uiJSON = activeLocalizationData.GetUIText();
        List<ScUIText> uiList = JsonConvert.DeserializeObject<List<ScUIText>>(uiJSON.ToString());
        for (int i = 0; i < uiList.Count; i++) {
            uiTextDict.Add(uiList[i].Key, uiList[i]);
        }


        collectionJSON = activeLocalizationData.GetCollectionText();
        List<ScCollectionText> collectionList = JsonConvert.DeserializeObject<List<ScCollectionText>>(collectionJSON.ToString());
        for (int i = 0; i < collectionList.Count; i++) {
            collectionTextDict.Add(collectionList[i].CollectionKey, collectionList[i]);
        }

        animalJSON = activeLocalizationData.GetAnimalText();
        List<ScAnimalText> animalList = JsonConvert.DeserializeObject<List<ScAnimalText>>(animalJSON.ToString());
        for (int i = 0; i < animalList.Count; i++) {
            animalTextDict.Add(animalList[i].AnimalKey, animalList[i]);
        }


        achievementJSON = activeLocalizationData.GetAchievementText();
        List<ScAchievementText> achievementList = JsonConvert.DeserializeObject<List<ScAchievementText>>(achievementJSON.ToString());
        for (int i = 0; i < achievementList.Count; i++) {
            achieveTextDict.Add(achievementList[i].AchievementKey, achievementList[i]);
        }


        libraryJSON = activeLocalizationData.GetLibraryText();
        List<ScLibraryText> libraryList = JsonConvert.DeserializeObject<List<ScLibraryText>>(libraryJSON.ToString());
        for (int i = 0; i < libraryList.Count; i++) {
            libraryTextDict.Add(libraryList[i].LibraryKey, libraryList[i]);
        }
    }

    ////////////////////////////////////////////////////////// GET TEXT FROM DICTIONARIES
    public ScGeneralText GetText(string generalKey) {
        // TryGetValue sets generalText to null on a miss. The miss is logged and null is returned,
        // so callers must handle null. Every getter below follows this pattern unless it says
        // otherwise.
        ScGeneralText generalText;
        genTextDict.TryGetValue(generalKey, out generalText);
        if (generalText == null) {
            MissingText(generalKey);
        }
        return generalText;
    }

    public ScItemText GetItemText(string itemKey) {
        ScItemText itemText;
        itemTextDict.TryGetValue(itemKey, out itemText);
        // A missing item key is replaced by the "missing_item" entry. That key must exist in the
        // item JSON, or the indexer throws KeyNotFoundException.
        if (itemText == null) {
            MissingText(itemKey);
            // Default for missing item.
            itemText = itemTextDict["missing_item"];
        }
        return itemText;
    }

    public ScCinematicText GetCineText(string cineKey) {
        ScCinematicText cineText;
        cineTextDict.TryGetValue(cineKey, out cineText);
        if (cineText == null) {
            MissingText(cineKey);
        }
        return cineText;
    }

    public ScQuestText GetQuestText(string questKey) {
        ScQuestText questText;
        questTextDict.TryGetValue(questKey, out questText);
        if (questText == null) {
            MissingText(questKey);
        }
        return questText;
    }


    public ScEmailText GetEmailText(string emailKey) {
        ScEmailText emailText;
        emailTextDict.TryGetValue(emailKey, out emailText);
        if (emailText == null) {
            MissingText(emailKey);
        }
        return emailText;
    }

    public ScEventText GetEventText (string eventKey) {
        ScEventText eventText;
        eventTextDict.TryGetValue(eventKey, out eventText);
        if (eventText == null) {
            MissingText(eventKey);
        }
        return eventText;
    }


    public ScLocationText GetLocationText(string locationKey) {
        ScLocationText locationText;
        locationTextDict.TryGetValue(locationKey, out locationText);
        if (locationText == null) {
            MissingText(locationKey);
        }
        return locationText;
    }

    public ScNPCText GetNPCText(string npcSaveId) {
        ScNPCText npcText;
        npcTextDict.TryGetValue(npcSaveId, out npcText);
        // An unknown NPC id falls back to the "npc_-1" entry. A warning is logged only when that
        // fallback is missing as well, and in that case null is returned.
        if (npcText == null) {
            ScNPCText npcCatchText;
            npcTextDict.TryGetValue("npc_-1", out npcCatchText);
            if (npcCatchText == null) {
                MissingText(npcSaveId);
            }
            return npcCatchText;
        }
        return npcText;
    }

    public ScUpgradeText GetUpgradeText (string upgradeKey) {
        ScUpgradeText upgradeText;
        upgradeTextDict.TryGetValue(upgradeKey, out upgradeText);
        if (upgradeText == null) {
            MissingText(upgradeKey);
        }
        return upgradeText;
    }


    public ScUIText GetUIText(string uiTextKey) {
        ScUIText returnText;
        uiTextDict.TryGetValue(uiTextKey, out returnText);
        if (returnText == null) {
            MissingText(uiTextKey);
        }
        return returnText;
    }

    public ScCollectionText GetCollectionText(string collectionTextKey) {
        ScCollectionText returnText;
        collectionTextDict.TryGetValue(collectionTextKey, out returnText);
        if (returnText == null) {
            MissingText(collectionTextKey);
        }
        return returnText;
    }


    public ScAnimalText GetAnimalText(string animalKey) {
        ScAnimalText returnText;
        animalTextDict.TryGetValue(animalKey, out returnText);
        if (returnText == null) {
            MissingText(animalKey);
        }
        return returnText;
    }


    public ScAchievementText GetAchievementText(string achievementKey) {
        ScAchievementText returnText;
        achieveTextDict.TryGetValue(achievementKey, out returnText);
        if (returnText == null) {
            MissingText(achievementKey);
        }
        return returnText;
    }


    public ScLibraryText GetLibraryText(string libraryKey) {
        ScLibraryText returnText;
        libraryTextDict.TryGetValue(libraryKey, out returnText);
        if (returnText == null) {
            MissingText(libraryKey);
        }
        return returnText;
    }


    /// <summary>
    /// Only logs the key. Callers decide whether to return null or a fallback.
    /// </summary>
    public void MissingText(string key) {
        Debug.LogWarning("You are requesting text that is not in it's matching dictionary: " + key);
    }

}
