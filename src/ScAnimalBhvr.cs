/*
 * Runs a spawned animal's wander AI, its response to being pushed and its click interactions, on
 * top of ScAnimal. SetUpAnimal is called by the spawner, or from Start for an animal placed in the
 * scene outside a cinematic. It copies speeds and AI ranges from the species data, links the save
 * back to this object and puts the animal in idle. Each AnimalMovement call then counts down an
 * idle cooldown, picks a random nearby target and walks to it, and AiDestinationReached rolls
 * whether to chain another path. Time pausing is mirrored through a listener added in Start and
 * removed in OnDisable, which also writes the nearest map tile back into the save.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScAnimalBhvr : ScAnimal
{
    [SerializeField]
    ScAnimalData animalData;
    [SerializeField]
    ScNPCNotificationIcons notificationIcon;
    [SerializeField]
    private ScSoundData sfxGiveAttention;
    [SerializeField]
    private AudioSource sfxLocalGiveAttention;

    float currentHealth;

    /// <summary>
    /// Each axis of a new target is offset from the current position by a value drawn from this
    /// range, which may be negative.
    /// </summary>
    ScFloatRange aiRadius;
    /// <summary>
    /// Chance, compared against Random.value (0 to 1), of chaining another path; it shrinks after
    /// each chained path and is restored from the data when a roll fails.
    /// </summary>
    float continuePathPercent;
    ScFloatRange aiCooldownRange;

    ScAnimalSave animalSave;

    /// <summary>
    /// Seconds to stay idle before the next destination. It is rolled in SetNewAIDestination, so
    /// the wait after a path is the one rolled when that path began.
    /// </summary>
    float aiCooldown;
    float aiTimer;
    /// <summary>
    /// Starts true so the first idle tick runs the cooldown check. aiCooldown starts at 0, so that
    /// check passes and a destination is picked at once.
    /// </summary>
    bool cooldownActive = true;

    AnimalState currentState;

    public bool timeIsPausedAnimal;

    ScTime time;
    bool targetKilled;

    public ScAnimalSave GetAnimalSaveOnBhvr()
    {
        return animalSave;
    }

    /// <summary>
    /// Non-null while an expression icon is showing; GiveAffection refuses to run until it is
    /// cleared.
    /// </summary>
    Coroutine expressionCountdown;

    /// <summary>
    /// The position is written back only for spawner-created animals. If no tile is found, -1,-1 is
    /// stored, the same marker the map generator sets on an animal it has to place again.
    /// </summary>
    private void OnDisable()
    {
        time.TimePausedListeners -= StartStopTime;

        animalSave.SetUpAnimalObjRef(null);

        if (objSpawner != null)
        {
            // The closest tile is searched using the footprint for the animal's current life
            // stage.
            ScMapTileSave closestTileSave = ((ScAnimalMapGenerator)objSpawner.GetMapGeneratorRef()).GetClosestMapTileAnimal(gameObject.transform.position, animalData.GetAnimalDimensions(animalSave.GetAnimalLifeStage()));
            if (closestTileSave != null)
            {
                animalSave.SetNewPosition(closestTileSave.GetMapXIndex(), closestTileSave.GetMapYIndex());
            }
            else
            {
                animalSave.SetNewPosition(-1, -1);
            }
        }
    }

    public override void SetUpAnimal(ScAnimalSave animalSaveToSet, ScObjectSpawner objectSpawner)
    {
        base.SetUpAnimal(animalSaveToSet, objectSpawner);

        animalSave = animalSaveToSet;
        animalSave.SetUpAnimalObjRef(this);
        objSpawner = objectSpawner;

        walkSpeed = animalData.GetWalkSpeed();
        runSpeed = animalData.GetRunSpeed();

        aiRadius = animalData.GetAIRadiusRange();
        aiCooldownRange = animalData.GetCoolDownRange();
        continuePathPercent = animalData.GetPercentRepath();

        // With cooldownActive still true, this only sets walk mode and the idle state; the first
        // destination comes from the next AnimalMovement call.
        IdleAnimal();
    }

    private void Start()
    {
        time = ScGameManager.Instance.GetTimeManager();
        time.TimePausedListeners += StartStopTime;
        timeIsPausedAnimal = time.IsTimePaused();

        // For testing in play mode directly in the scene. Just debug stuff.
        if (!ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying) && objSpawner == null)
        {
            Debug.Log("K: Setting up animal on start not through instantiate");

            // A throwaway adult save is built here and no spawner is passed, so OnDisable will not
            // write a tile position for this animal.
            animalSave = new ScAnimalSave();
            animalSave.SetUpNewAnimal(animalData, AnimalLifeStage.Adult, "DebugAnimal");
            SetUpAnimal(animalSave, null);
        }

        if (sfxGiveAttention != null)
        {
            // Binds the sound data to the local AudioSource that GiveAffection and
            // OpenAnimalDetailsWindow play.
            sfxGiveAttention.SetUpLocalSound(sfxLocalGiveAttention);
        }
    }

    public void StartStopTime(bool isPaused)
    {
        timeIsPausedAnimal = isPaused;
    }

    protected override void AnimalMovement()
    {
        // While paused the animal is held still each tick, but its state and timers are kept, so
        // it resumes where it stopped.
        if (timeIsPausedAnimal)
        {
            SetMotion(0, 0);
            return;
        }

        switch (currentState)
        {
            case AnimalState.idle:
                // An idle state with cooldownActive false does not persist, because IdleAnimal
                // resolves it at once through AiDestinationReached.
                if (cooldownActive)
                {
                    aiTimer += Time.deltaTime;

                    if(aiTimer >= aiCooldown)
                    {
                        aiTimer = 0;
                        SetNewAIDestination();
                    }
                    else
                    {
                        SetMotion(0, 0);
                    }
                }
                break;

            case AnimalState.wander:
                SetMotion(targetDirectionNormalized.x, targetDirectionNormalized.y);
                break;
            // Pushing reuses the same direction-following as wandering, with the direction set by
            // StartPushing.
            case AnimalState.pushed:
                SetMotion(targetDirectionNormalized.x, targetDirectionNormalized.y);
                break;
        }
    }

    /// <summary>
    /// If a path was still active when this is called, for example after a push, the path is
    /// treated as finished and the repath roll happens immediately.
    /// </summary>
    public void IdleAnimal()
    {
        InWalkMode(true);

        currentState = AnimalState.idle;

        if(!cooldownActive)
        {
            AiDestinationReached();
        }
    }

    /// <summary>
    /// Example with percentRepath 0.8 and a deduction of 0.3: chained paths succeed with chance
    /// 0.8, then 0.5, then 0.2. The next chance is -0.1, which Random.value never meets, so at most
    /// three paths chain before idling.
    /// </summary>
    public override void AiDestinationReached()
    {
        if(UnityEngine.Random.value <= continuePathPercent)
        {
            continuePathPercent -= animalData.GetPercentRepathDeduction();
            SetNewAIDestination();
        }
        else
        {
            continuePathPercent = animalData.GetPercentRepath();
            cooldownActive = true;
            currentState = AnimalState.idle;
        }
    }

    /// <summary>
    /// The idle cooldown for after this path is rolled now, before the path starts.
    /// </summary>
    public void SetNewAIDestination()
    {
        aiCooldown = aiCooldownRange.RandomFloat;
        SetNewTarget(aiRadius.RandomFloatChanceOfNegative + thisTransform.transform.position.x, aiRadius.RandomFloatChanceOfNegative + thisTransform.transform.position.y);
        cooldownActive = false;

        currentState = AnimalState.wander;
    }

    // When something pushes this npc.
    public void StartPushing(float xDirection, float yDirection)
    {
        // Only the first call applies a direction; later calls keep the original direction until
        // StopPushing runs. The int casts truncate, so 0.7 becomes 0 for the animation focus.
        if (currentState != AnimalState.pushed)
        {
            currentState = AnimalState.pushed;
            SetAnimFocusToDirection((int)xDirection, (int)yDirection);
            SetDirection(new Vector3(xDirection, yDirection, 0));
            beingPushed = true;
        }
    }

    // When something pushes this npc.
    public void StopPushing()
    {
        // Returning to idle can immediately roll a new wander path.
        if (currentState == AnimalState.pushed)
        {
            IdleAnimal();
            beingPushed = false;
        }
    }

    public override void InteractPrimary()
    {
        if (!GiveAffection())
            OpenAnimalDetailsWindow();
    }

    public override void InteractSecondary()
    {
        if (!GiveAffection())
            OpenAnimalDetailsWindow();
    }

    public bool GiveAffection()
    {
        // Affection is given only when no icon countdown is running and at least one day has
        // passed since the last affection.
        if (expressionCountdown == null && animalSave.GetDaysSinceLastAffection() > 0)
        {
            switch (animalSave.GetAttitudeStatus())
            {
                case AnimalStatus.Happy:
                    notificationIcon.ExpressionNPCAlert(ExpressionIcons.Heart);
                    break;
                case AnimalStatus.Sad:
                    notificationIcon.ExpressionNPCAlert(ExpressionIcons.Sickly);
                    break;
                // Any attitude other than Happy or Sad shows the Hungry icon.
                default:
                    notificationIcon.ExpressionNPCAlert(ExpressionIcons.Hungry);
                    break;
            }

            animalSave.GiveAffection();
            sfxLocalGiveAttention.Play();

            expressionCountdown = StartCoroutine(ExpressionCountDown());
            // Returning true tells callers to skip opening the details window.
            return true;
        }

        return false;
    }

    public IEnumerator ExpressionCountDown()
    {
        // After two seconds the icon is cleared and the slot is freed for the next affection.
        yield return new WaitForSeconds(2f);
        notificationIcon.ExpressionNPCAlert(ExpressionIcons.None);
        expressionCountdown = null;
    }

    public void OpenAnimalDetailsWindow()
    {
        sfxLocalGiveAttention.Play();

        ScUIManager.Instance.OpenAnimalWindow(animalSave);
    }
}
