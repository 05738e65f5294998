/*
 * Runs a timing minigame against a microbe taken from a loot item. PrepMiniGameBoard reads the
 * microbe's data and the equipped tool to set a power budget, the bars, the target sprites and the
 * pulse, and IntroAnimationComplete starts play. Each click, or a pulse that shrinks to zero,
 * reaches the pulse component, which grades the timing and calls back one of the four Hit methods.
 * Every hit spends power and adds DNA through HitShared, which ends the game once power reaches
 * zero or DNA meets the requirement. EndGame computes the score; after a one-second delay the
 * outro plays, and OutroAnimationComplete reports a win or a loss to the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScMicrobeRhythmMain : ScMiniGameBase
{
    [SerializeField] private Animator boardAnim;

    [SerializeField] private SpriteRenderer microbeImage;
    [SerializeField] private SpriteRenderer microbeReveal;
    [SerializeField] private SpriteRenderer microbeRevealWhite;

    [SerializeField] private ScMicrobeRhythmPulse pulse;

    [SerializeField] private ScMiniGameDNABar dnaBar;
    [SerializeField] private ScCounterBar powerBar;

    [SerializeField] private ScMicrobeTargetBoard[] targetBoardElements;

    [SerializeField] private Sprite pwrColorGood;
    [SerializeField] private Sprite pwrColorNeutral;
    [SerializeField] private Sprite pwrColorBad;
    [SerializeField] private Sprite pwrColorWild;

    /// <summary>
    /// Power budgets for tool levels one to three. SetMicrobePower picks one of them, and any other
    /// level falls back to the stat's maximum.
    /// </summary>
    [SerializeField] private int powerAvailOne;
    [SerializeField] private int powerAvailTwo;
    [SerializeField] private int powerAvailThree;

    /// <summary>
    /// Power each grade costs, with the DNA it earns in the next group. The matching Hit method
    /// applies both before HitShared checks the end conditions.
    /// </summary>
    [SerializeField] private int powerUsedMiss;
    [SerializeField] private int powerUsedRegular;
    [SerializeField] private int powerUsedGood;
    [SerializeField] private int powerUsedPerfect;

    [SerializeField] private int dnaPerMiss;
    [SerializeField] private int dnaPerRegular;
    [SerializeField] private int dnaPerGood;
    [SerializeField] private int dnaPerPerfect;

    /// <summary>
    /// Per-hit score weights that EndGame averages over all hits. ptsPerfectStreak replaces
    /// ptsPerfect for perfect hits made while a streak is running.
    /// </summary>
    [SerializeField] private float ptsMiss;
    [SerializeField] private float ptsHit;
    [SerializeField] private float ptsGood;
    [SerializeField] private float ptsPerfect;
    [SerializeField] private float ptsPerfectStreak;

    [SerializeField] private Sprite goodMicrobeIcon;
    [SerializeField] private Sprite badMicrobeIcon;
    [SerializeField] private Sprite neutralMicrobeIcon;
    [SerializeField] private Sprite wildMicrobeIcon;

    [SerializeField] private ScVFXLifetime vfxMiss;
    [SerializeField] private ScVFXLifetime vfxRegular;
    [SerializeField] private ScVFXLifetime vfxGood;
    [SerializeField] private ScVFXLifetime vfxPerfect;
    [SerializeField] private TextMeshPro vfxPerfectMultiplier;


    [SerializeField] private ScSoundData sfxMissHit;
    [SerializeField] private ScSoundData sfxRegularHit;
    [SerializeField] private ScSoundData sfxGoodHit;
    [SerializeField] private ScSoundData sfxPerfectHit;
    [SerializeField] private ScSoundData sfxWinJingle;
    [SerializeField] private ScSoundData sfxLoseJingle;

    /// <summary>
    /// Per-grade tallies, reset in PrepMiniGameBoard and read by EndGame. perfectHitStreaks counts
    /// perfect hits that directly followed another perfect hit.
    /// </summary>
    private float normalHits;
    private float goodHits;
    private float perfectHits;
    private float missedHits;
    private float perfectHitStreaks;

    public GameObject resultsScreen;
    public Text percentHitText;
    public Text normalsText;
    public Text goodsText;
    public Text perfectsText;
    public Text missesText;
    public Text rankText;
    public Text finalScoreText;


    /// <summary>
    /// Number of perfect hits in the current unbroken run; every non-perfect grade resets it to
    /// zero.
    /// </summary>
    private int perfectStreakCount;
    private bool winGame;
    private int finalScore;

    private int toolLevel;

    private ScStatBase microbePowerStat;
    private int microbePower;
    private int dnaAcquired;

    private ScItemData pendingLoot;

    private ScMiniGameController miniGameController;

    public override void PrepMiniGameBoard(ScMiniGameController controller, ScLoot lootForGame)
    {
        // The tallies are reset here, so a reused board starts each round from zero.
        normalHits = 0;
        goodHits = 0;
        perfectHits = 0;
        missedHits = 0;
        perfectHitStreaks = 0;
        perfectStreakCount = 0;

        miniGameController = controller;
        pendingLoot = lootForGame.GetLootItem();

        // Order matters here. SetMicrobePower switches on the level that SetToolLevel stores, and
        // SetHealthBars sizes the power bar from the stat that SetMicrobePower fetches.
        SetTargetType();
        SetToolLevel();
        SetMicrobePower();
        SetHealthBars();
        SetUpMicrobeIcon();
        SetUpPulse();

    }

    private void SetTargetType()
    {
        MicrobeTargetBoard board = pendingLoot.microbeData.boardType;

        for (int i = 0; i < targetBoardElements.Length; i++)
        {
            targetBoardElements[i].SetUpTargetBoardElement(board);
        }

    }



    private void SetToolLevel()
    {
        // With nothing equipped, the board plays as tool level one.
        if(ScPlayerEquippedManager.Instance.GetEquipItem().item == null)
        {
            toolLevel = 1;
            return;
        }

        toolLevel = ScPlayerEquippedManager.Instance.GetEquipItem().item.toolData.toolLevel;
    }

    private void SetMicrobePower()
    {
        microbePowerStat = ScPlayerStats.Instance.GetStat(PlayerStat.MicrobePower);

        // Example: a level 2 tool gives powerAvailTwo. A level 0 or level 4 tool falls to the
        // default and uses the stat's maxValue, rounded to the nearest int.
        switch (toolLevel)
        {
            case 1:
                microbePower = powerAvailOne;
                break;
            case 2:
                microbePower = powerAvailTwo;
                break;
            case 3:
                microbePower = powerAvailThree;
                break;
            default:
                microbePower = Mathf.RoundToInt(microbePowerStat.maxValue);
                break;
        }

        // The chosen budget is also passed to the player stat, while microbePower stays the value
        // this board spends from.
        ScPlayerStats.Instance.AdjustStat(PlayerStat.MicrobePower, microbePower);
    }

    private void SetHealthBars()
    {
        dnaAcquired = 0;

        MicrobeType type = pendingLoot.microbeData.microbeType;

        dnaBar.SetUpDNABar(type);

        // Unlisted types fall back to the good-type fill sprite.
        switch (type)
        {
            case MicrobeType.Good:
                powerBar.SetCustomSpriteForFill(pwrColorGood);
                break;
            case MicrobeType.Bad:
                powerBar.SetCustomSpriteForFill(pwrColorBad);
                break;
            case MicrobeType.Neutral:
                powerBar.SetCustomSpriteForFill(pwrColorNeutral);
                break;
            case MicrobeType.Wild:
                powerBar.SetCustomSpriteForFill(pwrColorWild);
                break;
            default:
                powerBar.SetCustomSpriteForFill(pwrColorGood);
                break;
        }

        // The bar spans zero to the stat's maximum. It starts empty, and StartCounterAnimations
        // later counts it up to microbePower.
        powerBar.SetUpCounterBar(0, microbePowerStat.maxValue);
    }

    private void SetUpMicrobeIcon()
    {
        // Any type other than Good, Bad or Neutral, Wild included, shows the wild icon.
        switch (pendingLoot.microbeData.microbeType)
        {
            case MicrobeType.Good:
                microbeImage.sprite = goodMicrobeIcon;
                break;
            case MicrobeType.Bad:
                microbeImage.sprite = badMicrobeIcon;
                break;
            case MicrobeType.Neutral:
                microbeImage.sprite = neutralMicrobeIcon;
                break;
            default:
                microbeImage.sprite = wildMicrobeIcon;
                break;
        }

        microbeReveal.sprite = pendingLoot.microbeData.itemSprite;
        microbeRevealWhite.sprite = pendingLoot.microbeData.itemSprite;
    }

    private void SetUpPulse()
    {
        pulse.PrepPulse(pendingLoot.microbeData.speedRange, this);
    }

    public override void LaunchMiniGame()
    {
        
    }

    /// <summary>
    /// Animates both bars from their setup state. The DNA bar's void shrinks to show the
    /// requirement, and the power bar counts up to the starting budget.
    /// </summary>
    public void StartCounterAnimations()
    {
        dnaBar.StartDNACounterSetup(dnaAcquired, pendingLoot.microbeData.dnaAmountRequired);
        powerBar.StartCounter(microbePower, false);
    }

    public void IntroAnimationComplete()
    {
        // Setting startPlaying lets the base Update start forwarding clicks to MainClickDetected.
        startPlaying = true;
        pulse.StartPulse();
    }

    protected override void MainClickDetected()
    {
        // Passing true marks a player click. A pulse that shrinks to zero on its own calls
        // StopRadar(false), which HitMiss turns into the noHit trigger.
        pulse.StopRadar(true);
    }

    public void RadarReady()
    {
        pulse.RadarReadyToScale();
    }

    public void HitMiss(bool hasHit)
    {
        microbePower -= powerUsedMiss;
        dnaAcquired += dnaPerMiss;
        // hitInt values 1 to 4 tell the board animator which grade landed, from miss to perfect.
        boardAnim.SetInteger("hitInt", 1);

        if (hasHit)
        {
            boardAnim.SetTrigger("hasHit");
        }
        else
        {
            boardAnim.SetTrigger("noHit");
        }

        vfxMiss.StartVFX();
        sfxMissHit.PlaySound();
        missedHits++;
        perfectStreakCount = 0;
        HitShared();
    }

    public void HitRegular()
    {
        microbePower -= powerUsedRegular;
        dnaAcquired += dnaPerRegular;
        boardAnim.SetInteger("hitInt", 2);

        boardAnim.SetTrigger("hasHit");
        vfxRegular.StartVFX();
        sfxRegularHit.PlaySound();
        normalHits++;
        perfectStreakCount = 0;
        HitShared();
    }

    public void HitGood()
    {
        microbePower -= powerUsedGood;
        dnaAcquired += dnaPerGood;
        boardAnim.SetInteger("hitInt", 3);

        boardAnim.SetTrigger("hasHit");
        vfxGood.StartVFX();
        sfxGoodHit.PlaySound();
        goodHits++;
        perfectStreakCount = 0;
        HitShared();
    }

    public void HitPerfect()
    {
        microbePower -= powerUsedPerfect;
        dnaAcquired += dnaPerPerfect;
        boardAnim.SetInteger("hitInt", 4);

        boardAnim.SetTrigger("hasHit");
        vfxPerfect.StartVFX();
        sfxPerfectHit.PlaySound();
        perfectHits++;
        

        // Only the second and later perfects of a run count as streak hits. Example: three
        // perfects in a row give perfectHits 3 and perfectHitStreaks 2; the multiplier is hidden
        // on the first, then reads 2x and then 3x.
        if(perfectStreakCount > 0)
        {
            perfectHitStreaks++;
            vfxPerfectMultiplier.text = (perfectStreakCount + 1).ToString() + "x";
        }

        vfxPerfectMultiplier.gameObject.SetActive(perfectStreakCount > 0);
        perfectStreakCount++;

        HitShared();
    }

    /// <summary>
    /// Power is checked first, but EndGame decides the outcome from DNA alone. A hit that both
    /// empties power and reaches the requirement therefore still wins.
    /// </summary>
    private void HitShared()
    {
        dnaBar.StartDNACounter(dnaAcquired);
        powerBar.StartCounter(microbePower, false);

        if (microbePower <= 0)
        {
            EndGame();
            return;
        }
        if(dnaAcquired >= pendingLoot.microbeData.dnaAmountRequired)
        {
            EndGame();
        }
    }

    private void EndGame()
    {
        winGame = dnaAcquired >= pendingLoot.microbeData.dnaAmountRequired;

        // Stopping the pulse makes later StopRadar calls do nothing, so no further hits reach this
        // class after the game ends.
        pulse.StopPulse();

        if (winGame)
        {
            dnaBar.DNABarFilled();
        }

        StartCoroutine(ResultsDelay());

        float missScore = missedHits * ptsMiss;
        float hitScore = normalHits * ptsHit;
        float goodScore = goodHits * ptsGood;
        // Streak perfects are taken out of the plain perfect count, so each perfect is scored
        // exactly once, at one of the two rates.
        float perfectScore = (perfectHits - perfectHitStreaks) * ptsPerfect;
        float streakScore = perfectHitStreaks * ptsPerfectStreak;
        float totalHits = missedHits + normalHits + goodHits + perfectHits;

        float totalScore = missScore + hitScore + goodScore + perfectScore + streakScore;

        // The score is the average points per hit times 1000, plus a random 1 to 50, because the
        // int Range excludes 51. Example: two regular hits at ptsHit 0.5 and two perfects, one of
        // them a streak, at 1 and 1.2 give 3.2 / 4 = 0.8, so 800 plus the random bonus. The clamp
        // then keeps the score from going below zero.
        finalScore = Mathf.RoundToInt((totalScore/totalHits) * 1000) + Random.Range(1,51);
        finalScore = Mathf.Clamp(finalScore, 0, finalScore);
    }

    public IEnumerator ResultsDelay()
    {
        yield return new WaitForSeconds(1f);

        OutroAnimationStart();
    }

    public void OutroAnimationStart()
    {
        // microbeEscaped is the inverse of the win flag, so the animator plays the escape outro on
        // a loss.
        boardAnim.SetBool("microbeEscaped", !winGame);
        boardAnim.SetTrigger("exitGame");

        if (winGame)
        {
            sfxWinJingle.PlaySound();
        }
        else
        {
            sfxLoseJingle.PlaySound();
        }
    }

    public void OutroAnimationComplete()
    {
        // The score is reported on both outcomes.
        if (winGame)
        {
            miniGameController.WinGame(finalScore);
        }
        else
        {
            miniGameController.LoseGame(finalScore);
        }
    }

}
