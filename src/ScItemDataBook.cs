/*
 * A library book item asset. On top of the shared item data it holds the library picture and
 * whether the book is unlocked from the start. During item setup it pulls its localized subtopic
 * and body text by save id.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/New Item Library Book")]
public class ScItemDataBook : ScItemData
{
    [Header("LIBRARY BOOK ONLY")]
    [SerializeField] Sprite libraryImage;
    [SerializeField] bool unlockAtStart;
    /// <summary>
    /// This is filled only in SetUpItemDataClass, so both text getters need that setup to have run
    /// first.
    /// </summary>
    private ScLibraryText libraryText;

    public Sprite GetLibraryImage()
    {
        return libraryImage;
    }

    public string GetLibrarySubtopicText()
    {
        return libraryText.LibrarySubtopic;
    }

    public string GetLibraryText()
    {
        return libraryText.LibraryBody;
    }

    public bool UnlockAtStart()
    {
        return unlockAtStart;
    }

    protected override void SetUpItemDataClass()
    {
        bookData = this;
        libraryText = ScLocalizationManager.Instance.GetLibraryText(saveID);
        base.SetUpItemDataClass();
    }
}
