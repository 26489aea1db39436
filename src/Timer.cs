/*
 * Runs an action once after a delay as a coroutine on the given MonoBehaviour, so it stops if that
 * behaviour's GameObject is deactivated or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timer
{

    public static void Schedule(float delay, Action task, MonoBehaviour behaviour)
    {
        behaviour.StartCoroutine(DoTask(task, delay));
    }

    static IEnumerator DoTask(Action task, float delay)
    {
        yield return new WaitForSeconds(delay);
        task();
    }

    public static void ScheduleRealtime(float delay, Action task, MonoBehaviour behaviour)
    {
        behaviour.StartCoroutine(DoTaskRealtime(task, delay));
    }

    static IEnumerator DoTaskRealtime(Action task, float delay)
    {
        // Unlike WaitForSeconds, this wait ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(delay);
        task();
    }
}
