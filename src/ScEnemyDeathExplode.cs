/*
 * Death that hides the main body and drops loot. If an explode sound is set, the object stays
 * alive for the length of the clip before it is destroyed; otherwise it is destroyed at once.
 */
using System.Collections;
using UnityEngine;

public class ScEnemyDeathExplode : ScEnemyDeath
{
    [SerializeField] private GameObject mainBody;
    [SerializeField] private ScSoundData sfxAttackExplode;
    [SerializeField] private AudioSource localAttackExplode;

    /// <summary>
    /// Configures the local audio source up front, so it is ready when death completes.
    /// </summary>
    private void Start()
    {
        if (sfxAttackExplode)
        {
            sfxAttackExplode.SetUpLocalSound(localAttackExplode);
        }
    }

    public override void EnemyDeathComplete()
    {
        base.EnemyDeathComplete();
        mainBody.SetActive(false);
        DropEnemyLoot();
        if (sfxAttackExplode)
        {
            float timerToWait = localAttackExplode.clip.length;
            localAttackExplode.Play();
            StartCoroutine(WaitToDestroy(timerToWait));
        }
        else
        {
            DestroyEnemy();
        }
    }
    public IEnumerator WaitToDestroy(float timer)
    {
        yield return new WaitForSeconds(timer);
        DestroyEnemy();
    }
}
