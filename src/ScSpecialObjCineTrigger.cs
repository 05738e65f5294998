/*
 * On contact with the player, marks the object removed from the save, adds the cinematic to the
 * cinematic manager's save list and hides itself.
 */
using UnityEngine;

public class ScSpecialObjCineTrigger : ScSpecialObj
{
    [SerializeField] ScCinematicData cineToTrigger;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            RemoveSpecialObjectFromSave();
            ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(cineToTrigger);
            gameObject.SetActive(false); 
        }
    }
}
