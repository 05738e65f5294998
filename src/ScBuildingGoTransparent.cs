/*
 * Fades a building's sprites to half alpha while the player is inside a polygon trigger, and
 * restores full alpha when the player leaves. At Start the trigger is enabled only if the main
 * renderer has a sprite. It can also reshape itself to that sprite's first physics shape.
 * GoTransparentActive turns off the trigger responses, but GoTransparent and GoSolid still work
 * when called directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScBuildingGoTransparent : MonoBehaviour
{
    [SerializeField] SpriteRenderer spriteToEffect = null;
    [SerializeField] SpriteRenderer spriteSupporting = null;
    [SerializeField] PolygonCollider2D polyCollider = null;
    [SerializeField] bool autoSizeCollider = false;

    Color transparentColor = new Color(1f, 1f, 1f, 0.5f);
    Color solidColor = new Color(1f, 1f, 1f, 1f);

    private bool scriptActive = true;

    // Use this for initialization
    void Start()
    {
        if (spriteToEffect.sprite)
        {
            if(autoSizeCollider == true)
            {
                List<Vector2> colliderPoints = new List<Vector2>();
                // Copies physics shape 0 of the sprite into path 0 of the collider, so the trigger
                // follows the sprite's outline.
                spriteToEffect.sprite.GetPhysicsShape(0, colliderPoints);
                polyCollider.SetPath(0, colliderPoints);
            }
            polyCollider.enabled = true;
        }
        else
        {
            // With no sprite there is nothing to fade, so the trigger is turned off.
            polyCollider.enabled = false;
        }
    }

    public void GoTransparentActive(bool isActive)
    {
        scriptActive = isActive;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The flag only gates trigger events; a fade already applied stays until GoSolid runs.
        if (scriptActive==true && collision.gameObject.tag == "Player")
        {
            GoTransparent();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (scriptActive == true && collision.gameObject.tag == "Player")
        {
            GoSolid();
        }
    }

    public void GoTransparent()
    {
        spriteToEffect.color = transparentColor;
        if (spriteSupporting != null)
        {
            spriteSupporting.color = transparentColor;
        }

    }

    public void GoSolid()
    {
        spriteToEffect.color = solidColor;
        if (spriteSupporting != null)
        {
            spriteSupporting.color = solidColor;
        }
    }

}
