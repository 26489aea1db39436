/*
 * Drives a home-screen prize wheel as a per-frame state machine and keeps the player's energy
 * meter current. A tap spends energy, picks a result by weighted random and turns it into a target
 * angle. Update then spins at constant speed (Running), decays the speed each frame until the
 * wheel comes close past the target (Breaked), and slows linearly until it snaps onto the target
 * (Stopping). On stop, coin results play a particle burst and add coins, and other results open
 * SpinClaim, whose callback applies them. Every frame also restores energy through GameRecord and
 * refreshes the countdown text and the fill bar.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HomeSpin : MonoBehaviour
{
    [SerializeField]
    private Image wheel;
    [SerializeField]
    private Image energiesProgress;
    [SerializeField]
    private Text energiesCount;
    [SerializeField]
    private Text energiesRestoreTimeLeft;
    [SerializeField]
    private SpinClaim spinClaim;
    [Header("Coins Anim")]
    [SerializeField]
    private GameObject coinsGainAnimPrefab;
    [SerializeField]
    private Transform coinsGainAnimPosition;
    /// <summary>
    /// Percent weights per result index in SpinResult order; they sum to 100, so the roll in
    /// RandomResult always lands inside the table.
    /// </summary>
    private float[] SPIN_RATES = new float[] { 12f, 7.2f, 14f, 0.4f, 18f, 8f, 7.2f, 20f, 7.2f, 6f };
    /// <summary>
    /// Coin amounts for Coins1 through Coins6, read by index in OnSpinStopped.
    /// </summary>
    private float[] SPIN_COINS_LEVEL = new float[] { 1000, 2500, 5000, 10000, 25000, 50000 };
    private float SPIN_DIRECTION = 1f;//clockwise:1
    /// <summary>
    /// Degrees per second while Running, multiplied by SPIN_DIRECTION; it is also the speed Breaked
    /// starts decaying from.
    /// </summary>
    private float SPIN_SPEED = 600f;
    /// <summary>
    /// Seconds of constant-speed spin before the scheduled switch to Breaked.
    /// </summary>
    private float SPIN_RUNNING_DURATION = 3f;
    /// <summary>
    /// Seconds over which SpinToTarget takes speedBeginToTarget linearly down to zero.
    /// </summary>
    private float SPIN_STOPPING_DURATION = 6.0f;

    /// <summary>
    /// Set whenever energy changes, so SetEnergy redraws the count and fill only then and not every
    /// frame.
    /// </summary>
    private bool isToUpdateEnergyProgress = true;

    private SpinState state;
    private SpinResult result;
    private float currentSpeed;
    private float speedBeginToTarget;
    private float targetAngle;
    private float timeToStop;

    private RectTransform progressRect;
    private float progressRectMaxSize;

    private ParticleSystem gainsCoinsEffect;
    /// <summary>
    /// Set on the first Breaked frame that is close past the target; the next such frame moves to
    /// Stopping. Cleared when each Breaked phase starts, so every spin needs two fresh qualifying
    /// frames.
    /// </summary>
    private bool isSlowingDownPassTarget = false;

    void Start()
    {
        progressRect = energiesProgress.GetComponent<RectTransform>();
        progressRectMaxSize = progressRect.sizeDelta.x;
    }

    void Update()
    {
        if (state == SpinState.Running)
        {
            RunSpin();
        }
        else if (state == SpinState.Breaked)
        {
            if (!CalAngleForStopping())
            {
                SpinSlowDown();
            }
        }
        else if (state == SpinState.Stopping)
        {
            SpinToTarget();
        }

        SetEnergy();
    }

    public void OnSpinButtonClick()
    {
        if (state != SpinState.Idle || spinClaim.gameObject.activeSelf)
        {
            return;
        }

        // The result and its angle are fixed before the wheel moves; nothing happens if
        // GameRecord.UseEnergy returns false.
        if (GameRecord.UseEnergy())
        {
            RandomResult();
            CalculateTargetAngle();

            StartSpinning();

            isToUpdateEnergyProgress = true;
        }
    }

    private void StartSpinning()
    {
        state = SpinState.Running;

        MakeStoppingDelay();
    }

    private void MakeStoppingDelay()
    {
        // Runs as a coroutine on this component, so the switch to Breaked happens after
        // SPIN_RUNNING_DURATION of scaled time.
        Timer.Schedule(SPIN_RUNNING_DURATION, () =>
        {
            isSlowingDownPassTarget = false;

            state = SpinState.Breaked;
        }, this);
    }

    private void MarkStateIdle()
    {
        state = SpinState.Idle;
    }

    private void OnSpinStopped()
    {
        // Only the Coins results give a positive amount; every other result goes to the claim
        // panel.
        float rewardCoins = 0;
        switch (result)
        {
            case SpinResult.Coins1:
                rewardCoins = SPIN_COINS_LEVEL[0];
                break;
            case SpinResult.Coins2:
                rewardCoins = SPIN_COINS_LEVEL[1];
                break;
            case SpinResult.Coins3:
                rewardCoins = SPIN_COINS_LEVEL[2];
                break;
            case SpinResult.Coins4:
                rewardCoins = SPIN_COINS_LEVEL[3];
                break;
            case SpinResult.Coins5:
                rewardCoins = SPIN_COINS_LEVEL[4];
                break;
            case SpinResult.Coins6:
                rewardCoins = SPIN_COINS_LEVEL[5];
                break;
            default:
                break;
        }

        if (rewardCoins > 0)
        {
            Timer.Schedule(0.2f, () =>
            {
                GainCoinsAnim((int)rewardCoins, null);
            }, this);
        }
        else
        {
            // Auto-claims with no message. The callback runs after the panel fades out: Attack
            // results load the next level, and Energy adds one unit and flags the bar for redraw.
            spinClaim.Show(result, null, true, () =>
            {
                switch (result)
                {
                    case SpinResult.Attack1:
                    case SpinResult.Attack2:
                    case SpinResult.Attack3:
                        SceneNavigator.GotoNextLevel();
                        break;
                    case SpinResult.Energy:
                        GameRecord.AddEnergy(1);
                        isToUpdateEnergyProgress = true;
                        break;
                    default:
                        break;
                }
            });
        }
    }

    private void RunSpin()
    {
        Vector3 angle = wheel.transform.rotation.eulerAngles;

        float delta = SPIN_SPEED * Time.deltaTime * SPIN_DIRECTION;
        angle.z += delta;
        wheel.transform.eulerAngles = angle;

        // Stored so that Breaked starts decaying from the full running speed.
        currentSpeed = SPIN_SPEED;
    }

    /// <summary>
    /// Returns true once it has switched to Stopping. A frame qualifies when z is past targetAngle
    /// and within 15° of targetAngle+5, that is between the target and target+20. Example: target
    /// 72 and z 80 give |80-72-5| = 3, which qualifies. The first qualifying frame only sets
    /// isSlowingDownPassTarget; the second records timeToStop and switches the state.
    /// </summary>
    bool CalAngleForStopping()
    {
        float breakingOffset = 5f;

        Vector3 angle = wheel.transform.rotation.eulerAngles;

        if (angle.z > targetAngle || angle.z > (targetAngle + breakingOffset))
        {
            float deltaAngle = Math.Abs(angle.z - targetAngle - breakingOffset);

            Debug.Log(">> Delta Angle:" + deltaAngle);
            PlatformUtils.Logcat(">> Delta Angle:" + deltaAngle);

            if (deltaAngle <= 15)
            {
                if (!isSlowingDownPassTarget)
                {
                    isSlowingDownPassTarget = true;

                    Debug.Log("====================== isSlowingDownPassTarget");
                    PlatformUtils.Logcat("====================== isSlowingDownPassTarget");
                }
                else
                {
                    state = SpinState.Stopping;
                    timeToStop = Time.time;

                    Debug.Log("====================== TO Stopping:" + angle.z);
                    PlatformUtils.Logcat("====================== TO Stopping:" + angle.z);
                    return true;
                }
            }
        }

        return false;
    }

    private void SpinSlowDown()
    {
        // Multiplicative decay per frame; at 60 fps the speed falls to about 62% each second.
        currentSpeed = currentSpeed * 0.992f;
        // The last Breaked speed becomes v0 for the linear stop in SpinToTarget.
        speedBeginToTarget = currentSpeed;
        Debug.Log("+++++++++++++++++++++++++++++ currentSpeed:" + currentSpeed);

        Vector3 angle = wheel.transform.rotation.eulerAngles;
        float delta = currentSpeed * Time.deltaTime * SPIN_DIRECTION;
        angle.z += delta;
        wheel.transform.eulerAngles = angle;
    }

    /// <summary>
    /// deltaAngle is how far z has gone past targetAngle moving upward, and stoppingAngle is what
    /// remains until z returns to it. Example: target 72 and z 71 give deltaAngle 359 and
    /// stoppingAngle 1, so the wheel snaps. Within 2° on either side it stops. Otherwise speed
    /// falls from speedBeginToTarget by a sixth of it per second since timeToStop, for example 300
    /// to 150 after 3 s.
    /// </summary>
    private void SpinToTarget()
    {
        Vector3 angle = wheel.transform.rotation.eulerAngles;

        float deltaAngle = 0f;
        if (targetAngle == 0)
        {
            deltaAngle = angle.z;
        }
        else if (angle.z > targetAngle)
        {
            deltaAngle = angle.z - targetAngle;
        }
        else if (angle.z < targetAngle)
        {
            deltaAngle = 360 - targetAngle + angle.z;
        }

        float stoppingAngle = 360 - deltaAngle;

        float offset = 2f;
        if (stoppingAngle < offset || (360 - stoppingAngle) < offset)
        {
            StopNow();
            return;
        }

        float duration = SPIN_STOPPING_DURATION;
        float a = -speedBeginToTarget / duration;

        //v = v0 + a*t
        currentSpeed = speedBeginToTarget + a * (Time.time - timeToStop);
        float delta = currentSpeed * Time.deltaTime * SPIN_DIRECTION;
        angle.z += delta;
        wheel.transform.eulerAngles = angle;
    }

    /// <summary>
    /// Snaps exactly onto targetAngle and returns to Idle before granting the result, so taps are
    /// accepted again.
    /// </summary>
    private void StopNow()
    {
        Vector3 angle = wheel.transform.rotation.eulerAngles;
        angle.z = targetAngle;
        wheel.transform.eulerAngles = angle;

        MarkStateIdle();

        OnSpinStopped();
    }


    /// <summary>
    /// Walks the cumulative weights until the roll falls below the running sum. Example: a roll of
    /// 20 passes 12 and 19.2 and stops at 33.2, giving index 2, which is cast straight to
    /// SpinResult.
    /// </summary>
    private void RandomResult()
    {
        int percent = UnityEngine.Random.Range(0, 100);
        int type = 0;
        float percentAccumulate = 0f;
        for (int i = 0; i < SPIN_RATES.Length; i++)
        {
            percentAccumulate = percentAccumulate + SPIN_RATES[i];
            if (percent < percentAccumulate)
            {
                type = i;
                break;
            }
        }

        result = (SpinResult)type;
        Debug.Log("Spin result:" + result);
    }

    /// <summary>
    /// Each enum name gets an equal slice of 360°, and the result index times the slice is the
    /// angle z must reach; with ten names, for example, index 2 gives 72°.
    /// </summary>
    private void CalculateTargetAngle()
    {
        int blockCount = System.Enum.GetNames(typeof(SpinResult)).Length;
        float degreePerBlock = 360f / blockCount;
        int degreeIndex = (int)result;
        targetAngle = degreeIndex * degreePerBlock;

        Debug.Log("----------------------------- targetAngle:" + targetAngle);
    }

    /// <summary>
    /// The prefab is instantiated once under coinsGainAnimPosition and reused. The burst at index 1
    /// gets 10 particles plus one per 1000 coins: 50000 gives 60, which plays 5 cycles 0.5 s apart,
    /// and 25000 gives 35 in a single cycle. Coins are added as soon as the effect starts playing.
    /// </summary>
    private void GainCoinsAnim(int coins, Action CompleteAction)
    {
        if (coinsGainAnimPrefab != null && gainsCoinsEffect == null)
            gainsCoinsEffect = Instantiate(coinsGainAnimPrefab, coinsGainAnimPosition).GetComponent<ParticleSystem>();

        int particleCount = 10 + coins / 1000;
        var firstBurst = gainsCoinsEffect.emission.GetBurst(1);
        firstBurst.count = particleCount;

        if (particleCount >= 60)
        {
            firstBurst.cycleCount = 5;
            firstBurst.repeatInterval = 0.5f;
        }
        else
        {
            firstBurst.cycleCount = 1;
            firstBurst.repeatInterval = 0.01f;
        }

        gainsCoinsEffect.emission.SetBurst(1, firstBurst);

        gainsCoinsEffect.Play();

        GameRecord.AddCoins(coins);

        if (CompleteAction != null)
        {
            CompleteAction();
        }

    }

    private void SetEnergy()
    {
        RestoreEnergyIfNecessary();

        // 50 is the energy cap; below it a countdown to the next restore is shown.
        if (GameRecord.EnergyVolume < 50)
        {
            //CountDown Restore
            energiesRestoreTimeLeft.text = string.Format("5 Energies In {0}", GameRecord.GetNextEnergyRestoreTimeLeft());

            energiesRestoreTimeLeft.fontSize = 22;
        }
        else
        {
            energiesRestoreTimeLeft.text = "Full";

            energiesRestoreTimeLeft.fontSize = 32;
        }

        if (isToUpdateEnergyProgress)
        {
            UpdateEnergyProgress();
        }
    }

    /// <summary>
    /// When GameRecord reports that a restore is due, this adds 5 capped at 50 (47 gets 3, 50 gets
    /// 0). It then marks the restore done and restarts the countdown.
    /// </summary>
    private void RestoreEnergyIfNecessary()
    {
        if (GameRecord.IsEnergyNeedRestored())
        {
            //Restore
            int addEnergy = 5;
            if (GameRecord.EnergyVolume + addEnergy > 50)
            {
                addEnergy = 50 - GameRecord.EnergyVolume;
            }

            GameRecord.AddEnergy(addEnergy);

            GameRecord.SetEnergyRestored();

            isToUpdateEnergyProgress = true;

            GameRecord.CountEnergyRestoreTimeLeft();
        }
    }

    /// <summary>
    /// The fill runs from 0.226 to 0.774: fill = 0.226 + energy/50 × 0.548, so 25 energy gives 0.5.
    /// </summary>
    private void UpdateEnergyProgress()
    {
        energiesCount.text = GameRecord.EnergyVolume + "/" + 50;

        float startProgress = 0.226f;
        float syncProgressBarMaxSize = (1 - startProgress * 2);

        float energyCount = GameRecord.EnergyVolume;
        energiesProgress.fillAmount = startProgress + energyCount / 50f * syncProgressBarMaxSize;

        isToUpdateEnergyProgress = false;
    }

}
