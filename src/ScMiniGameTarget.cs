/*
 * A minigame cell that shows either a target or an empty slot at random on start, and tints its
 * solid sprite with one of four colours. A collider tagged Projectile entering while the target is
 * shown turns the cell solid and destroys the projectile. Each Turn On method leaves exactly one
 * of the three children active.
 */
using UnityEngine;

public class ScMiniGameTarget : MonoBehaviour
{
    [SerializeField] private GameObject target;
    [SerializeField] private GameObject solid;
    [SerializeField] private GameObject empty;

    [SerializeField] private Color solidColor1;
    [SerializeField] private Color solidColor2;
    [SerializeField] private Color solidColor3;
    [SerializeField] private Color solidColor4;

    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer solidSprite = solid.GetComponent<SpriteRenderer>();

        // Integer Random.Range excludes its upper bound, so randomSpot is 0 or 1 and randomColor
        // is 0 to 3.
        int randomSpot = Random.Range(0, 2);
        int randomColor = Random.Range(0, 4);

        if (randomSpot == 1)
        {
            TurnOnTarget();
        }
        else
        {
            TurnOnEmpty();
        }

        switch (randomColor)
        {
            case 0:
                solidSprite.color = solidColor1;
                break;
            case 1:
                solidSprite.color = solidColor2;
                break;
            case 2:
                solidSprite.color = solidColor3;
                break;
            default:
                solidSprite.color = solidColor4;
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        // Once the cell turns solid the target is inactive, so later projectiles pass through it.
        if(trigger.gameObject.tag == "Projectile" && target.activeSelf == true)
        {
            TurnOnSolid();
            trigger.GetComponent<ScMiniGameProjectile>().DestroyProjectile();
        }
    }

    public void TurnOnTarget()
    {
        target.SetActive(true);
        solid.SetActive(false);
        empty.SetActive(false);
    }

    public void TurnOnSolid()
    {
        target.SetActive(false);
        solid.SetActive(true);
        empty.SetActive(false);
    }

    public void TurnOnEmpty()
    {
        target.SetActive(false);
        solid.SetActive(false);
        empty.SetActive(true);
    }
}
