// Stand-in for the Unity engine's MonoBehaviour, coroutines and player loop: lifecycle messages
// found by name as the engine calls them, frames run by the host one at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using I2.Loc;
using UnityEngine.AddressableAssets;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public int order;
        public DefaultExecutionOrder(int order) { this.order = order; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        internal int executionOrder => GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Step();
            if (!coroutine.isDone) { PlayerLoop.coroutines.Add(coroutine); }
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null) { coroutine.isDone = true; }
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                SendMessage("Awake");
            }
            SendMessage("OnEnable");
        }

        internal void Disable() => SendMessage("OnDisable");

        /// <summary>
        /// Calls the named message whatever its access; a Start that returns an IEnumerator runs as a coroutine.
        /// </summary>
        internal void SendMessage(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method == null) { continue; }
                try
                {
                    if (method.Invoke(this, null) is IEnumerator routine) { StartCoroutine(routine); }
                }
                catch (TargetInvocationException exception)
                {
                    Debug.LogError(exception.InnerException);
                }
                return;
            }
        }
    }

    public class Coroutine
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _routines = new();
        private int _resumeFrame;
        private float _resumeTime;
        private Coroutine _awaited;
        internal bool isDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routines.Push(routine);
        }

        internal bool isStopped => isDone || !_owner || !_owner.gameObject.activeInHierarchy;
        internal bool isReady => PlayerLoop.frameCount >= _resumeFrame && Time.time >= _resumeTime && (_awaited == null || _awaited.isStopped);

        /// <summary>
        /// Runs to the next yield: null waits a frame, WaitForSeconds that much time, and a yielded
        /// IEnumerator runs nested to its end first, and a yielded Coroutine is waited on to its end.
        /// </summary>
        internal void Step()
        {
            while (_routines.Count > 0)
            {
                IEnumerator routine = _routines.Peek();
                if (!routine.MoveNext())
                {
                    _routines.Pop();
                    continue;
                }
                _resumeFrame = PlayerLoop.frameCount + 1;
                switch (routine.Current)
                {
                    case IEnumerator nested:
                        _routines.Push(nested);
                        continue;
                    case Coroutine awaited:
                        _awaited = awaited;
                        return;
                    case WaitForSeconds wait:
                        _resumeTime = Time.time + wait.seconds;
                        return;
                    default:
                        return;
                }
            }
            isDone = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The engine's part that the host drives: one frame at a time, and a reset between runs.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<Coroutine> coroutines = new();
        internal static int frameCount;

        /// <summary>
        /// Advances Time by the step, then runs Start for new behaviours, Update, coroutines and tweens.
        /// </summary>
        public static void RunFrame(float delta_time)
        {
            frameCount++;
            Time.deltaTime = delta_time;
            Time.time += delta_time;
            Addressables.CompleteLoads();

            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().OrderBy(behaviour => behaviour.executionOrder).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                behaviour.SendMessage("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.gameObject.activeInHierarchy))
            {
                behaviour.SendMessage("Update");
            }

            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.isStopped || !coroutine.isReady) { continue; }
                try { coroutine.Step(); }
                catch (Exception exception)
                {
                    coroutine.isDone = true;
                    Debug.LogError(exception);
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.isStopped);
            DOTween.Update(delta_time);
        }

        /// <summary>
        /// Clears the scene and the engine's statics between runs.
        /// </summary>
        public static void Reset()
        {
            GameObject.sceneObjects.ToList().ForEach(game_object => Object.Destroy(game_object));
            coroutines.Clear();
            frameCount = 0;
            Time.time = 0;
            PlayerPrefs.DeleteAll();
            Input.SetMouseButton(0, false);
            Application.Reset();
            DOTween.Clear();
            Addressables.Clear();
            LocalizationManager.CurrentLanguage = null;
        }
    }
}
