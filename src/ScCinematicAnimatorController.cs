/*
 * When this component starts, it finds the player controller and points its animation focus at the
 * chosen NPC's object.
 */
using UnityEngine;

public class ScCinematicAnimatorController : MonoBehaviour
{
 [SerializeField] private ScNPCController npcToFocusOn; 

  private void Start()
  {
    GameObject.FindObjectOfType<ScPlayerController>().SetAnimFocusToObject(npcToFocusOn.gameObject, false);
  }
}
