/*
 * Asset listing the scenes a destruction event affects and rolling how many things break, where a
 * rolled value below 1 acts as a chance of a single break.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Level/Create Destruction")]
public class ScDestructionData : ScriptableObject
{
    [SerializeField] private SceneName[] scenesToEffect = null;
    [Header("IF <1 PUT IN DECIMAL, 0.5=50% CHANCE TO BREAK.")]
    [SerializeField] private ScFloatRange amountToBreak = null;
    
    public SceneName[] GetScenesToEffect()
    {
        return scenesToEffect;
    }

    public int GetAmountToBreak()
    {
        // E.g. a roll of 0.3 gives 1 with 30% probability and 0 otherwise; a roll of 2.6 rounds to
        // 3.
        float count = amountToBreak.RandomFloat;
        int amt = 0;

        if (count < 1)
        {
            if (Random.value < count)
            {
                amt = 1;
            }
        }
        else
        {
            amt = Mathf.RoundToInt(count);
        }

        return amt;
    }
}
