/*
 * Runs an action once after a delay. Create builds a FunctionTimer and a hidden GameObject whose
 * MonoBehaviourHook forwards every frame's Update to the timer. The timer counts down and calls
 * the action once it drops below zero, then destroys the hook object, which ends the updates.
 */
using UnityEngine;
using System;

public class FunctionTimer : MonoBehaviour
{
    private Action action;
    private float timer;
    private bool isDestroyed;
    private GameObject hook;

    public static FunctionTimer Create(Action action, float timer)
    {
        FunctionTimer functionTimer = new FunctionTimer(action, timer);
        GameObject gameObject = new GameObject("FunctionTimer", typeof(MonoBehaviourHook));
        gameObject.GetComponent<MonoBehaviourHook>().onUpdate = functionTimer.Update;
        functionTimer.hook = gameObject;
        return functionTimer;
    }

    private FunctionTimer(Action action, float timer)
    {
        this.action = action;
        this.timer = timer;
        isDestroyed = false;
    }

    public void Update()
    {
        // Unity destroys objects at the end of the frame, so this flag stops the action from
        // firing a second time before the hook is gone.
        if (!isDestroyed)
        {
            timer -= Time.deltaTime;
            // The test is strict, so a timer of 0 fires on the first frame, after one deltaTime
            // has been subtracted.
            if (timer < 0)
            {
                action();
                DestroySelf();
            }
        }
    }

    private void DestroySelf()
    {
        isDestroyed = true;
        Destroy(hook);
    }

    private class MonoBehaviourHook : MonoBehaviour
    {
        public Action onUpdate;
        private void Update()
        {
            if (onUpdate != null) onUpdate();
        }
    }
}
