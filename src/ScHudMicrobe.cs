/*
 * Shows or hides a HUD element that reports microbes found by the player's active microbe detector
 * tool. The scene category and whether the tool is in the inventory are pushed in from outside.
 * SetMicrobeDetector reads the active tool and its level, then fills the icon, count and lights.
 * Every path ends in RefreshMicrobeHud, which shows the element only when all four conditions
 * agree. Level 1 tools never show it, and the four coloured type lights are used only above level
 * 3.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScHudMicrobe : MonoBehaviour
{
    [SerializeField] private Image microbeDetectorImage;
    [SerializeField] private TextMeshProUGUI amtTotal;
    [SerializeField] private GameObject multiBox;
    [SerializeField] private Image goodLight, neutralLight, badLight, wildLight;
    [SerializeField] private Color greenColor, yellowColor, redColor, purpleColor, offColor;
    /// <summary>
    /// Starts as cine, so the HUD stays hidden until UpdateHudMicrobeScene reports a building
    /// scene.
    /// </summary>
    private SceneCategory curSceneType = SceneCategory.cine;
    private ScItemData activeMicrobeTool;
    private int toolLevel;
    private bool toolInInventory;
    private ScMicrobeManager microbeManager;

    public void UpdateHudMicrobeScene(SceneCategory sceneType)
    {
        curSceneType = sceneType;
        RefreshMicrobeHud();
    }

    public void MicrobeToolInInventory(bool inInventory)
    {
        // Only an actual change triggers a refresh, so repeated reports of the same inventory
        // state do nothing.
        if (toolInInventory != inInventory)
        {
            toolInInventory = inInventory;
            RefreshMicrobeHud();
        }
    }
    private void RefreshMicrobeHud()
    {
        // Any one failing condition hides the whole GameObject. For example, a level 2 tool in the
        // inventory while in a cine scene is still hidden.
        if (curSceneType != SceneCategory.building || activeMicrobeTool == null || toolLevel == 1 || !toolInInventory)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public void SetMicrobeDetector()
    {
        // The manager is fetched lazily on the first call and kept. RefreshMicrobeCount depends on
        // it, so this method must run before any count refresh.
        if (microbeManager == null)
        {
            microbeManager = ScGameManager.Instance.GetMicrobeManager();
        }

        activeMicrobeTool = ScPlayerStats.Instance.GetPlayerStatsSave().GetActiveToolData(Tools.MicrobeDetector);

        if (activeMicrobeTool == null)
        {
            // With no active detector, the early return still refreshes, so the HUD is hidden
            // rather than left showing stale data.
            RefreshMicrobeHud();
            return;
        }

        toolLevel = activeMicrobeTool.toolData.toolLevel;

        // A level 1 detector skips the icon and count setup, and RefreshMicrobeHud hides the HUD
        // because of the same level check.
        if (toolLevel == 1)
        {
            RefreshMicrobeHud();
            return;
        }

        //Activate the multi-dots if the tool level is 4 
        multiBox.SetActive(toolLevel > 3);
        //Set the microbe detector tool icon
        microbeDetectorImage.sprite = activeMicrobeTool.itemSprite;
        //Set the microbe counter and lights
        RefreshMicrobeCount();
        //Enable or disable the HUD item
        RefreshMicrobeHud();
    }

    /// <summary>
    /// Needs microbeManager to be set by SetMicrobeDetector first. The total text is always
    /// updated, but the four lights are only recoloured when toolLevel is above 3. At lower levels
    /// they keep whatever colour they last had, inside a hidden multiBox.
    /// </summary>
    public void RefreshMicrobeCount()
    {
        amtTotal.text = microbeManager.GetMicrobeCount().ToString();

        //Set the multi microbe dots if the tool level is above 3
        if (toolLevel > 3)
        {
            //Good Microbes
            if (microbeManager.GetMicrobeTypeCount(MicrobeType.Good) > 0)
            {
                // Each light is on when at least one microbe of its type is counted, and otherwise
                // shows offColor. A count of zero, for example, gives offColor.
                goodLight.color = greenColor;
            }
            else
            {
                goodLight.color = offColor;
            }
            //Neutral Microbes
            if (microbeManager.GetMicrobeTypeCount(MicrobeType.Neutral) > 0)
            {
                neutralLight.color = yellowColor;
            }
            else
            {
                neutralLight.color = offColor;
            }
            //Bad Microbes
            if (microbeManager.GetMicrobeTypeCount(MicrobeType.Bad) > 0)
            {
                badLight.color = redColor;
            }
            else
            {
                badLight.color = offColor;
            }
            //Wild Microbes
            if (microbeManager.GetMicrobeTypeCount(MicrobeType.Wild) > 0)
            {
                wildLight.color = purpleColor;
            }
            else
            {
                wildLight.color = offColor;
            }
        }
    }

    /// <summary>
    /// Has an empty body, so calling it has no effect.
    /// </summary>
    public void WindowOpenAnimationFinished()
    {

    }
}
