/*
 * Melee enemy attack: the animator's melee event damages and knocks back the player with the
 * configured amounts, and an optional impact sound plays on a local source.
 */
using UnityEngine;

public class ScEnemyAttackMelee : ScEnemyAttack
{
    [SerializeField] private float damageAmt;
    [SerializeField] private float knockbackAmt;
    [Header("SFX")]
    [SerializeField] private ScSoundData sfxAttackImpact;
    [SerializeField] private AudioSource localAttackImpact;

    public override void Start()
    {
        base.Start();
        // The impact sound is optional, so both setup and playback check it first.
        if (sfxAttackImpact)
        {
            sfxAttackImpact.SetUpLocalSound(localAttackImpact);
        }
    }
    public override void AttackMelee()
    {
        playerTarget.DamageCharacter(damageAmt, transform, knockbackAmt);
    }
    public override void SFXAttackImpact()
    {
        if (sfxAttackImpact)
        {
            localAttackImpact.Play();
        }
    }
}
