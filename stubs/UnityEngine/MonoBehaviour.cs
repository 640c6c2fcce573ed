// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions (plain, for running the scripts without Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal bool m_StartQueued;

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineNamed(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = ScriptInfo.FindMessageMethod(GetType(), methodName, false);
            if (m == null || m.GetParameters().Length != 0 || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)EngineLoop.Call(this, m);
            if (routine == null) return null;
            return StartCoroutineNamed(routine, methodName);
        }

        Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            CheckAlive();
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m_GameObject.m_Name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            EngineLoop.coroutines.Add(co);
            co.Advance();
            return co;
        }

        // Stops only the coroutines of this behaviour that were started by that name.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EngineLoop.coroutines)
            {
                if (co.owner == this && !co.finished && co.methodName == methodName) co.finished = true;
            }
        }

        // Stops that coroutine, however it was started.
        public void StopCoroutine(Coroutine routine)
        {
            routine.finished = true;
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }

        // ---- invoke (scaled time; still called when disabled) ----

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new InvokeEntry(this, methodName, Time.timeD + time));
        }
    }

    internal sealed class InvokeEntry
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly double due;
        internal bool cancelled;

        internal InvokeEntry(MonoBehaviour owner, string methodName, double due)
        {
            this.owner = owner;
            this.methodName = methodName;
            this.due = due;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;

        /// <summary>
        /// Only isDone is kept. Unity's AsyncOperation also has progress and allowSceneActivation;
        /// neither exists here.
        /// </summary>
        public bool isDone { get { return _isDone; } }
    }

    // A running coroutine. Nested IEnumerators run on its own stack, so stopping it stops them.
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, Routine, Operation }

        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal bool running;

        internal Wait wait;
        internal int yieldFrame;
        internal long yieldFixedStep;
        internal double resumeAt;
        internal Coroutine waitRoutine;
        internal AsyncOperation waitOperation;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal bool IsReady()
        {
            switch (wait)
            {
                case Wait.Frame: return Time.frameCount > yieldFrame;
                case Wait.Seconds: return Time.frameCount > yieldFrame && Time.timeD + 1e-6 >= resumeAt;
                case Wait.Routine: return waitRoutine.finished && Time.frameCount > yieldFrame;
                case Wait.Operation: return waitOperation.isDone && Time.frameCount > yieldFrame;
                default: return false;
            }
        }

        // Runs the coroutine to its next yield and records what it waits for.
        internal void Advance()
        {
            if (finished || running) return;
            running = true;
            try
            {
                while (!finished)
                {
                    IEnumerator top = stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        finished = true;
                        return;
                    }
                    if (finished) return;
                    if (!moved)
                    {
                        stack.Pop();
                        if (stack.Count == 0) finished = true;
                        continue;
                    }
                    object y = top.Current;
                    yieldFrame = Time.frameCount;
                    if (y is IEnumerator)
                    {
                        stack.Push((IEnumerator)y);
                        continue;
                    }
                    if (y is WaitForSeconds)
                    {
                        wait = Wait.Seconds;
                        resumeAt = Time.timeD + ((WaitForSeconds)y).seconds;
                    }
                    else if (y is WaitForFixedUpdate)
                    {
                        wait = Wait.Fixed;
                        yieldFixedStep = Time.fixedStepCount;
                    }
                    else if (y is Coroutine)
                    {
                        wait = Wait.Routine;
                        waitRoutine = (Coroutine)y;
                    }
                    else if (y is AsyncOperation)
                    {
                        wait = Wait.Operation;
                        waitOperation = (AsyncOperation)y;
                    }
                    else
                    {
                        wait = Wait.Frame;
                    }
                    return;
                }
            }
            finally
            {
                running = false;
            }
        }
    }
}
