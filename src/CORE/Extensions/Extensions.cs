/*
 * Small helpers: delayed calls on a behaviour's coroutines (scaled or unscaled time; with no delay,
 * on the next frame), so StopAllCoroutines cancels them; a random item of a list or array; setting
 * a transform's y alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CORE.Extensions
{
    public static class ExtensionMethods
    {
        public static Coroutine Invoke(this MonoBehaviour behaviour, Action action, float delay = 0)
        {
            return start(behaviour, action, delay > 0 ? new WaitForSeconds(delay) : null);
        }

        public static Coroutine InvokeRealtime(this MonoBehaviour behaviour, Action action, float delay)
        {
            return start(behaviour, action, delay > 0 ? new WaitForSecondsRealtime(delay) : null);
        }

        public static T GetRandomOrDefault<T>(this IList<T> list)
        {
            return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static void SetY(this Transform transform, float y)
        {
            var position = transform.position;
            transform.position = new Vector3(position.x, y, position.z);
        }

        private static Coroutine start(MonoBehaviour behaviour, Action action, object wait)
        {
            var owner = CoroutineGroup.Current;
            var coroutine = behaviour.StartCoroutine(invoke(action, wait, owner));
            owner?.Add(behaviour, coroutine);
            return coroutine;
        }

        private static IEnumerator invoke(Action action, object wait, CoroutineGroup owner)
        {
            yield return wait;
            if (owner != null)
            {
                owner.Run(action);
            }
            else
            {
                action();
            }
        }
    }
}
