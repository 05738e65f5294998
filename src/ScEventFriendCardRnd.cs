/*
 * Fills each card slot with a sprite chosen at random from cardsData and prepares a local bubble
 * sound to play on request.
 */
using UnityEngine;

public class ScEventFriendCardRnd : MonoBehaviour
{
    [SerializeField] private SpriteRenderer[] cardSlots = null;
    [SerializeField] private ScItemData[] cardsData = null;
    [SerializeField] private ScSoundData sfxBubble = null;
    [SerializeField] private AudioSource sfxLocalBubble = null;

    private void Awake()
    {
        sfxBubble.SetUpLocalSound(sfxLocalBubble);
        RandomizeCards();
    }

    private void RandomizeCards()
    {
        for(int i = 0; i < cardSlots.Length; i++)
        {
            // Random.Range with ints excludes the upper bound, so indexes run from 0 to Length -
            // 1. The same card can appear in several slots.
            int randomCard = Random.Range(0, cardsData.Length);
            cardSlots[i].sprite = cardsData[randomCard].itemSprite;
        }
    }

    public void PlayBubbleSound()
    {
        sfxLocalBubble.Play();
    }
}
