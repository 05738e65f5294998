/*
 * Holds one complete player save as a single serializable object. The constructor takes the save
 * data of every game system and stores it, and the matching getters hand the same objects back
 * when a save is loaded, as ScPlayerStats.LoadSave does with the stats section. Nothing is
 * validated, defaulted or copied, so a null section stays null. Lists and dictionaries are
 * reference types, so they stay shared between whoever built the save and whoever reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using TMPro;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using Cinemachine;
using UnityEngine.Windows;
using Steamworks;

/// <summary>
/// The attribute lets a serializer that honors it write all the private fields below, so every
/// section of the save is stored and restored together.
/// </summary>
[Serializable]
public class ScPlayerSave {

    /// <summary>
    /// Both dates are kept exactly as the strings passed in; nothing here parses or checks their
    /// format.
    /// </summary>
    private string dateCreated;
    private string dateModified;
    /// <summary>
    /// The stats section is the object ScPlayerStats keeps as its live stats, so changes made
    /// during play show up here when the same instance is passed in.
    /// </summary>
    private ScPlayerStatsSave playerStatsSave;
    private ScPlayerCustomizeSave playerCustomizeSave;
    private List<ScItemSave> playerInventorySave;
    private ScTrackerSave trackerSave;
    /// <summary>
    /// Keyed collections are stored by reference, and their keys are whatever the caller used when
    /// building them.
    /// </summary>
    private Dictionary<string, ScNPCSave> npcSave;
    private ScCalendarSave calendarSave;
    private Dictionary<string, ScCollectionSave> collectionSave;
    private List<ScEmailSave> emailsSave;
    private Dictionary<string, ScQuestSave> questsDict;
    private ScCraftSave craftSave;
    private Dictionary<string, ScCinematicSave> cinematicDict;
    private Dictionary<string, ScMapSave> mapSave;
    private Dictionary<string, ScDiscoverItemsSave> discoverItemsDict;
    private ScBuildablesSave buildablesSave;
    private ScMicrobeSave microbeSave;
    private ScNavigationSave navigation;
    private Dictionary<string, ScLocationSave> locationSave;
    private Dictionary<string, ScUpgradeSave> upgradesSave;
    private ScStoreSave storeSave;
    /// <summary>
    /// Plain string entries; duplicates are not filtered here.
    /// </summary>
    private List<string> achievementsUnlocked;
    private ScHoloSimSave holoSimSave;
    private List<ScNotificationSave> notificationsSave;
    private ScPostReleaseSave postReleaseSave;

    /// <summary>
    /// Each argument goes straight into its field in the same order as the parameter list. Adding a
    /// new save section therefore means adding a field, a parameter, an assignment and a getter,
    /// and updating every call site to pass the extra argument.
    /// </summary>
    public ScPlayerSave(string dateCreatedString,
                        string dateModifiedString,
                        ScPlayerStatsSave statsSave,
                        ScPlayerCustomizeSave customSave, 
                        List<ScItemSave> playerInvSave,
                        ScTrackerSave trackSave,
                        Dictionary<string, ScNPCSave> npcSaveDict,
                        ScCalendarSave calendarToSave,
                        Dictionary<string, ScCollectionSave> collectSaves,
                        List<ScEmailSave> emailSaveList,
                        Dictionary<string, ScQuestSave> questSave,
                        ScCraftSave craftsToSave,
                        Dictionary<string, ScCinematicSave> cineSave,
                        Dictionary<string, ScMapSave> newMapSave,
                        Dictionary<string, ScDiscoverItemsSave> discoverItems,
                        ScBuildablesSave buildingSaveData,
                        ScMicrobeSave microbesSave,
                        ScNavigationSave navSave,
                        Dictionary<string, ScLocationSave> locSave,
                        Dictionary<string, ScUpgradeSave> upgrdSave,
                        ScStoreSave strSave,
                        List<string> achievementsSave,
                        ScHoloSimSave holoSave,
                        List<ScNotificationSave> notifySave,
                        ScPostReleaseSave postRelease) {
        
        dateCreated = dateCreatedString;
        dateModified = dateModifiedString;
        playerStatsSave = statsSave;
        playerCustomizeSave = customSave;
        playerInventorySave = playerInvSave;
        trackerSave = trackSave;
        npcSave = npcSaveDict;
        calendarSave = calendarToSave;
        collectionSave = collectSaves;
        emailsSave = emailSaveList;
        questsDict = questSave;
        craftSave = craftsToSave;
        cinematicDict = cineSave;
        mapSave = newMapSave;
        discoverItemsDict = discoverItems;
        buildablesSave = buildingSaveData;
        microbeSave = microbesSave;
        navigation = navSave;
        locationSave = locSave;
        upgradesSave = upgrdSave;
        storeSave = strSave;
        achievementsUnlocked = achievementsSave;
        holoSimSave = holoSave;
        notificationsSave = notifySave;
        postReleaseSave = postRelease;
    }

    /// <summary>
    /// The getters return the stored reference itself, so a caller that edits a returned list or
    /// dictionary edits the save object too.
    /// </summary>
    public string GetDateCreated() {
        return dateCreated;
    }
    public string GetDateModified() {
        return dateModified;
    }
    public ScPlayerStatsSave GetPlayerStatsSave() {
        return playerStatsSave;
    }
    public ScPlayerCustomizeSave GetPlayerCustomizationSave() {
        return playerCustomizeSave;
    }
    public List<ScItemSave> GetPlayerInventorySave() {
        return playerInventorySave;
    }
    public ScTrackerSave GetTrackerSave() {
        return trackerSave;
    }
    public Dictionary<string, ScNPCSave> GetNPCSaveDict() {
        return npcSave;
    }
    public ScCalendarSave GetCalendarSave() {
        return calendarSave;
    }
    public Dictionary<string, ScCollectionSave> GetCollectionSave() {
        return collectionSave;
    }
    public List<ScEmailSave> GetEmailsSave() {
        return emailsSave;
    }
    public Dictionary<string, ScQuestSave> GetQuestSaveDict() {
        return questsDict;
    }
    public ScCraftSave GetCraftSave() {
        return craftSave;
    }
    public Dictionary<string, ScCinematicSave> GetCineSaveDict() {
        return cinematicDict;
    }
    public Dictionary<string, ScMapSave> GetMapSaveDict() {
        return mapSave;
    }
    public Dictionary<string, ScDiscoverItemsSave> GetDiscoverItemsSaveDict() {
        return discoverItemsDict;
    }
    public ScBuildablesSave GetBuildablesSave() {
        return buildablesSave;
    }
    public ScMicrobeSave GetMicrobeSave() {
        return microbeSave;
    }
    public ScNavigationSave GetNavigationSave() {
        return navigation;
    }
    public Dictionary<string, ScLocationSave> GetLocationSaveDict() {
        return locationSave;
    }
    public Dictionary<string, ScUpgradeSave> GetUpgradesSaveDict() {
        return upgradesSave;
    }
    public ScStoreSave GetStoreSave() {
        return storeSave;
    }
    public List<string> GetAchievementsSave() {
        return achievementsUnlocked;
    }
    public ScHoloSimSave GetHoloSimSave() {
        return holoSimSave;
    }
    public List<ScNotificationSave> GetNotificationsSave() {
        return notificationsSave;
    }
    public ScPostReleaseSave GetPostReleaseSave() {
        return postReleaseSave;
    }
}
