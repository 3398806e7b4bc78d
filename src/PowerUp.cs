/*
 * Times a power-up as a component on a GameObject. Static helpers attach, look up and remove
 * PowerUp components by type, and they keep one per type by restarting an existing component
 * instead of adding another. Each component records its start time in Start and checks in Update
 * whether its duration has passed. When it has, the component raises OnEnd and removes itself.
 * Durations come from PlayerPrefs, fall back to the level-0 column of DurationArray, and are
 * upgraded by saving the value for a higher level.
 */
using System;
using UnityEngine;
using System.Linq;

public class PowerUp : MonoBehaviour
{
    public enum PowerUpType
    {
        GoldenStaff,
        WormHole,
        WineBooster,
        TigerClaw,
        None
    };

    public delegate void
        PowerUpEventsHandler();

    public event PowerUpEventsHandler OnEnd;

    public PowerUpType powerUpType;
    public float duration;
    private float startTime;

    /// <summary>
    /// Rows follow the first four PowerUpType values in enum order, and columns are upgrade levels
    /// 0 to 5; for example, WineBooster at level 3 lasts 25 seconds.
    /// </summary>
    private static readonly float[,] DurationArray = new float[,]
    {
        { 10f, 18f, 30f, 35f, 40f, 45f },
        { 14f, 25f, 40f, 50f, 60f, 70f },
        { 5f, 10f, 15f, 25f, 30f, 35f },
        { 10f, 18f, 30f, 35f, 40f, 45f }
    };

    private static readonly string PowerUpDurationPrefix = "PowerUpDurationTime";

    // Use this for initialization
    private void Start()
    {
        startTime = Time.time;
    }

    // Update is called once per frame
    private void Update()
    {
        if (IsEnded)
            End();
    }

    private void End()
    {
        if (OnEnd != null) {
            OnEnd();

        }
        // Removes only this component, not the GameObject it sits on.
        Destroy(this);
    }

    private bool IsEnded
    {
        get
        {
            return Time.time > startTime + duration;
        }
    }

    public float Progress
    {
        get
        {
            // Fraction of the duration that has elapsed: 0 at the start, 0.5 halfway, and above 1
            // once IsEnded is true.
            return (Time.time - startTime) / duration;
        }
    }

    private static PowerUp GetPowerUp(GameObject gObj, PowerUpType type)
    {
        PowerUp[] powerUps = gObj.GetComponents<PowerUp>();

        return powerUps.FirstOrDefault(powerUp => powerUp.powerUpType == type);
    }

    public static bool IsPowerUpAttached(GameObject gObj, PowerUpType type)
    {
        if (GetPowerUp(gObj, type) != null)
            return true;

        return false;
    }

    public static float AttachPowerUp(GameObject gObj, PowerUpType type, PowerUpEventsHandler onEnd = null)
    {
        // Assigning OnEnd replaces any handler set by an earlier attach rather than adding to it.
        // With a stored duration of 10 and Time.timeScale 0.5, the duration becomes 5, and 5 is
        // returned.
        AttachPowerUp(gObj, type, GetPowerUpDurationTimeForPowerUpType(type) * Time.timeScale).OnEnd = onEnd;
        return (GetPowerUpDurationTimeForPowerUpType(type) * Time.timeScale);
    }


    private static PowerUp AttachPowerUp(GameObject gObj, PowerUpType type, float duration)
    {
        PowerUp powerUp = GetPowerUp(gObj, type);
        // Reattaching a type that is still active restarts its timer, while a new component gets
        // its startTime in its own Start.
        if (powerUp != null)
            powerUp.startTime = Time.time;
        else
        {
            powerUp = gObj.AddComponent<PowerUp>();
            powerUp.powerUpType = type;
        }

        powerUp.duration = duration;
        return powerUp;
    }

    /// <summary>
    /// Removing a power-up this way destroys the component without raising OnEnd.
    /// </summary>
    public static void UnattachPowerUp(GameObject gObj, PowerUpType type)
    {
        PowerUp powerUp = GetPowerUp(gObj, type);
        Destroy(powerUp);
    }

    public static void UnattachPowerUps(GameObject gObj)
    {
        PowerUp[] powerUps = gObj.GetComponents<PowerUp>();

        foreach (PowerUp powerUp in powerUps)
            Destroy(powerUp);
    }

    public static float GetPowerUpDurationTimeForPowerUpType(PowerUpType type)
    {
        // The key is the enum name plus the prefix, for example "TigerClawPowerUpDurationTime".
        // With no saved value, TigerClaw gets 10.
        return PlayerPrefs.GetFloat(type + PowerUpDurationPrefix, DurationArray[(int)type, 0]);
    }

    public static void SetPowerUpDurationTimeForPowerUpType(PowerUpType type, int level)
    {
        if (level <= StoreMenuController.MaxPowerUpLevel)
            PlayerPrefs.SetFloat(type + PowerUpDurationPrefix, DurationArray[(int)type, level]);
    }
}
