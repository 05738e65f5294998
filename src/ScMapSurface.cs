/*
 * Overrides the player's surface texture while the player is inside this trigger and resets it on
 * exit.
 */
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.Tilemaps;

public class ScMapSurface : MonoBehaviour 
{
    [SerializeField] private SurfaceTexture texture = SurfaceTexture.None;

    private ScPlayerController playerController = null;
    
    private void Start()
    {
        playerController = ScGameManager.Instance.GetPlayerController();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerController.SwitchOverrideSurfaceTexture(texture);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Resets only if the override is still this surface's texture. If the player enters an
        // overlapping surface with a different texture and then leaves this one, the newer texture
        // stays.
        if (collision.gameObject.tag == "Player" && playerController.overwriteTexture == texture)
        {
            playerController.SwitchOverrideSurfaceTexture(SurfaceTexture.None);
        }
    }
}
