/*
 * Runs a radar timing minigame. A scanner sweeps from side to side while the hot zone alternates
 * between random cooldowns and random active periods. Each click scores a point if the scanner is
 * inside the zone and loses one otherwise, and the DNA bar shows the total.
 */
using UnityEngine;

public class ScMiniGameRadarMain : ScMiniGameBase
{
    [SerializeField] private ScMiniGameDNABar dnaBar;
    [SerializeField] private ScMiniGameRadarScanner scanner;
    [SerializeField] private ScMiniGameRadarHotZone hotZone;

    [SerializeField] private ScFloatRange cooldownRange;
    [SerializeField] private ScFloatRange hotZoneActiveRange;

    int hitPoints;
    /// <summary>
    /// Cap for hitPoints; clicks clamp the total to the range 0 to 50.
    /// </summary>
    private int hitPointsNeeded = 50;
    private float hotZoneActiveFor;
    private bool activeHotZone;
    private float hotZoneActiveTimePassed;

    private float cooldown;
    private bool inCooldown;
    private float cooldownTimePassed;

    public override void PrepMiniGameBoard(ScMiniGameController controller, ScLoot miniGameLoot)
    {
    }

    public override void LaunchMiniGame()
    {
        hitPoints = 0;
        startPlaying = true;

        // Difficulty 0 selects the scanner's low speed.
        scanner.SetUpScanner(0);
        scanner.StartScanner();

        HotZoneCooldown();
    }

    protected override void Update()
    {
        // Keeps the base click polling running alongside the timers.
        base.Update();

        // The timers run as a two-state loop. A cooldown ends by generating a zone and starting
        // its active time, and an active time ends by hiding the zone and starting a new cooldown,
        // each with freshly rolled lengths.
        if (inCooldown)
        {
            cooldownTimePassed += Time.deltaTime;

            if(cooldownTimePassed >= cooldown)
            {
                inCooldown = false;
                hotZone.GenerateHotZone();
                HotZoneActiveTime();
            }
        }

        if (activeHotZone)
        {
            hotZoneActiveTimePassed += Time.deltaTime;

            if (hotZoneActiveTimePassed >= hotZoneActiveFor)
            {
                activeHotZone = false;
                hotZone.TurnOffHotZone();
                HotZoneCooldown();
            }
        }
    }

    protected override void MainClickDetected()
    {
        RadarDetection();
    }

    public void HotZoneCooldown()
    {
        cooldown = cooldownRange.RandomFloat;
        cooldownTimePassed = 0f;
        inCooldown = true;
    }

    public void HotZoneActiveTime()
    {
        hotZoneActiveFor = hotZoneActiveRange.RandomFloat;
        hotZoneActiveTimePassed = 0;
        activeHotZone = true;
    }

    public void RadarDetection()
    {
        if (scanner.triggerZoneActive)
        {
            hitPoints = Mathf.Clamp(hitPoints + 1, 0, hitPointsNeeded);
            hotZone.HotZoneHit();
        }
        else
        {
            hitPoints = Mathf.Clamp(hitPoints - 1, 0, hitPointsNeeded);
        }

        // UpdateValue sets the fill at once, without the animated counter.
        dnaBar.UpdateValue(hitPoints);
    }

}
