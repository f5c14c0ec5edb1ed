using UnityEngine;

/// <summary>
/// Base of the battle timers: while isOn, doAction runs each time addTime has summed interval seconds.
/// </summary>
public abstract class TimeCtrl : MonoBehaviour
{
    public bool isOn = true;
    public float interval = 1f;
    protected float timer = 0f;

    public void setTimer(float intervalTime)
    {
        interval = intervalTime;
    }

    public void addTime(float deltaTime)
    {
        if (!isOn)
        {
            return;
        }
        timer += deltaTime;
        while (interval > 0 && timer >= interval)
        {
            timer -= interval;
            doAction();
        }
    }

    public abstract void doAction();
}
