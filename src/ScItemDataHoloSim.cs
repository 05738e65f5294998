/*
 * A HoloSim program item asset. It holds the scene the program loads, its sprite and whether it is
 * unlocked at the start.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/New Item HoloSim Program")]
public class ScItemDataHoloSim : ScItemData
{
    [Header("HOLOSIM PROGRAM ONLY")]
    [SerializeField] SceneName programScene;
    [SerializeField] Sprite programSprite;
    [SerializeField] bool unlockAtStart;

    public string GetProgramName()
    {
        // The program's name is the item's inherited name, not a separate field.
        return itemName;
    }

    public SceneName GetProgramScene()
    {
        return programScene;
    }

    public Sprite GetProgramSprite()
    {
        return programSprite;
    }

    public bool UnlockAtStart()
    {
        return unlockAtStart;
    }

    protected override void SetUpItemDataClass()
    {
        holoSimData = this;
        base.SetUpItemDataClass();
    }
}
