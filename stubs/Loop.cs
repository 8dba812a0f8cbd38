// Stand-in for the game engine (not the engine itself): the frame loop that sends the scripts'
// messages, runs coroutines, delayed destroys and scene loads; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        static readonly List<Coroutine> _routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        static int _frame;

        internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        //------------------------------------------------------------------------------
        /// <summary>
        /// One frame: fixed step and physics while time runs, then Update, coroutines, LateUpdate,
        /// rendering, delayed destroys and a pending scene load.
        /// </summary>
        internal static void Frame()
        {
            _frame++;
            Input.NextFrame();
            Time.deltaTime = 0.02f * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Call("Update");
            foreach (var routine in _routines.ToList())
            {
                if (!Running(routine))
                {
                    _routines.Remove(routine);
                }
                else if (routine.frame < _frame && routine.ready())
                {
                    Advance(routine);
                }
            }
            Call("LateUpdate");
            foreach (var camera in Live<Camera>().Where(c => c.enabled))
            {
                SendTo(camera.gameObject, true, "OnRenderImage", new RenderTexture(), new RenderTexture());
            }
            foreach (var destroy in destroys.Where(d => d.due <= now + 1e-6).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.target);
            }
            if (SceneManager.pending is Scene scene)
            {
                SceneManager.pending = null;
                foreach (var root in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                {
                    DestroyNow(root);
                }
                SceneManager.active = scene;
            }
        }

        /// <summary>
        /// Sends the message to every enabled behaviour on an active object, Start first.
        /// </summary>
        static void Call(string message)
        {
            foreach (var behaviour in Live<Behaviour>())
            {
                if (behaviour.enabled && Object.Alive(behaviour) && behaviour.gameObject.activeInHierarchy)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                    Send(behaviour, message);
                }
            }
        }

        //------------------------------------------------------------------------------
        /// <summary>
        /// Awake for each behaviour of an active object and its children that has not woken yet.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in go.components.OfType<Behaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (var child in go.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        /// <summary>
        /// Sends the message to the object's behaviours, the disabled ones too unless enabledOnly.
        /// </summary>
        internal static void SendTo(GameObject go, bool enabledOnly, string message, params object[] args)
        {
            foreach (var behaviour in go.components.OfType<Behaviour>().Where(b => b.enabled || !enabledOnly).ToList())
            {
                if (go.activeInHierarchy && Object.Alive(behaviour))
                {
                    Send(behaviour, message, args);
                }
            }
        }

        /// <summary>
        /// Calls the method of that name, with its parameters or without, if the behaviour has one.
        /// </summary>
        internal static void Send(Behaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!_methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                }
                _methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        //------------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(Component owner, IEnumerator body)
        {
            var routine = new Coroutine { owner = owner, body = body };
            Advance(routine);
            return routine;
        }

        /// <summary>
        /// Runs to the next yield: null waits a frame, WaitForSeconds scaled time, an operation
        /// until it is done.
        /// </summary>
        static void Advance(Coroutine routine)
        {
            _routines.Remove(routine);
            if (!routine.body.MoveNext())
            {
                return;
            }
            routine.frame = _frame;
            double due = now + (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
            var operation = routine.body.Current as AsyncOperation;
            routine.ready = () => operation?.isDone ?? now >= due - 1e-6;
            _routines.Add(routine);
        }

        static bool Running(Coroutine routine) => Object.Alive(routine.owner) && routine.owner.gameObject.activeInHierarchy;

        //------------------------------------------------------------------------------
        static void DestroyNow(Object target)
        {
            if (!Object.Alive(target))
            {
                return;
            }
            target.destroyed = true;
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)target;
            foreach (var child in go.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            go.transform.Attach(null);
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
        }

        /// <summary>
        /// Destroys every object and sets time, input and the scene back to their start.
        /// </summary>
        internal static void Reset()
        {
            objects.ToList().ForEach(DestroyNow);
            destroys.Clear();
            _routines.Clear();
            Physics.Reset();
            now = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Application.isPlaying = true;
            Graphics.blits.Clear();
            SceneManager.active = default;
            SceneManager.pending = null;
        }
    }
}
