/*
 * The coroutines that one owner (a state of a state machine) started on its behaviour, so they can
 * be stopped together without touching the behaviour's other coroutines. While the owner's code
 * runs, its group is Current: a timer started on the same behaviour then (Extensions' Invoke)
 * joins it, and the timer's action runs with that group current again, so timers it starts join
 * too. Once closed, whatever joins is stopped at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CORE
{
    internal class CoroutineGroup
    {
        public static CoroutineGroup Current;

        private readonly MonoBehaviour host;
        private readonly List<Coroutine> coroutines = new List<Coroutine>();
        private bool closed;

        public CoroutineGroup(MonoBehaviour host)
        {
            this.host = host;
        }

        public void Add(MonoBehaviour behaviour, Coroutine coroutine)
        {
            if (behaviour != host || coroutine == null)
            {
                return;
            }
            if (closed)
            {
                host.StopCoroutine(coroutine);
                return;
            }
            coroutines.Add(coroutine);
        }

        public void Run(Action action)
        {
            var previous = Current;
            Current = this;
            try
            {
                action();
            }
            finally
            {
                Current = previous;
            }
        }

        public void StopAll()
        {
            foreach (var coroutine in coroutines)
            {
                host.StopCoroutine(coroutine);
            }
            coroutines.Clear();
        }

        public void Close()
        {
            StopAll();
            closed = true;
        }
    }
}
