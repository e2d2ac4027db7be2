/*
 * Tweens its GameObject straight to a target at constant speed with DOTween and runs a callback on
 * arrival; MoveTo and Stop both kill the running sequence.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Moving : MonoBehaviour
{
    private float speed;

    private Sequence sequence;

    public bool IsPaused
    {
        get
        {
            if (sequence != null && !sequence.IsPlaying())
            {
                return true;
            }
            return false;
        }
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    public void MoveTo(Vector3 target, Action action)
    {
        // With zero or negative speed nothing moves and the callback never runs.
        if (speed <= 0)
        {
            return;
        }

        // Duration is distance over speed, so 3 units at speed 1.5 takes 2 seconds.
        var time = (transform.position - target).magnitude / speed;

        sequence.Kill();
        sequence = DOTween.Sequence();
        sequence.Append(DOTween.To(() => transform.position, x => transform.position = x, target, time).SetEase(Ease.Linear));
        sequence.OnComplete(() =>
        {
            action.Invoke();
        });
    }

    public void Stop()
    {
        sequence.Kill();
    }
}
