/*
 * On enable, orders the sprite by negated y, so lower objects draw in front.
 */
using UnityEngine;

public class ScSpriteSorter : MonoBehaviour
{
    [SerializeField] SpriteRenderer spriteToSort;

    void OnEnable()
    {
        spriteToSort.sortingOrder = Mathf.RoundToInt(transform.position.y * 100) * -1;
    }
}
