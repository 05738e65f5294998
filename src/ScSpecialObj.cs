/*
 * Base class for interactable map objects whose presence is saved per scene. The controller calls
 * TurnOnSpecialObj to show or hide each one, and subclasses override SetUpSpecialObject to reset
 * state when shown and ProjectileHit to react to hits.
 */
using UnityEngine;

public class ScSpecialObj : ScInteractable
{
    [SerializeField] protected ScSpecialObjController specialObjController;
    [SerializeField] protected ScSpecialObjData specialObjData;
    [SerializeField] protected ScSoundData sfxWhenActivated;

    
    public ScSpecialObjData GetSpecialObjData()
    {
        return specialObjData;
    }

    public void TurnOnSpecialObj(bool turnOn)
    {
        this.gameObject.SetActive(turnOn);
        if (turnOn)
        {
            SetUpSpecialObject();
        }
    }

    protected virtual void SetUpSpecialObject()
    {

    }

    /// <summary>
    /// Plays the optional sound, then marks this object disabled in the scene save through the
    /// controller; it does not hide the object itself.
    /// </summary>
    public void RemoveSpecialObjectFromSave()
    {
        if(sfxWhenActivated != null)
        {
            sfxWhenActivated.PlaySound();
        }
        
        specialObjController.DisableMapFeature(specialObjData);
    }

    public virtual void ProjectileHit()
    {

    }
}
