// Stand-in for the Unity engine, the host of these scripts, which is not rebuilt here: only the members that src/,
// the example and the tests call, plainly. EngineFrame.Run does the engine's part of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
        public class Object
        {
                public string name;

                /// <summary>
                /// Only null is false here. Unity also counts a destroyed object as false.
                /// </summary>
                public static implicit operator bool(Object exists) => exists is not null;
        }

        public class GameObject : Object
        {
                private readonly List<Component> _components = new();

                public GameObject(string name)
                {
                        this.name = name;
                        transform = AddComponent<Transform>();
                }

                public Transform transform { get; }

                public T AddComponent<T>() where T : Component, new()
                {
                        var component = new T { gameObject = this, name = name };
                        _components.Add(component);
                        (component as MonoBehaviour)?.Call("Awake");
                        return component;
                }

                public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

                public T[] GetComponentsInChildren<T>() => _components.OfType<T>()
                        .Concat(transform.children.SelectMany(x => x.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public class Component : Object
        {
                public GameObject gameObject { get; internal set; }

                public Transform transform => gameObject.transform;

                public T GetComponent<T>() => gameObject.GetComponent<T>();

                public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>().FirstOrDefault();

                public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        }

        public class Behaviour : Component
        {
                public bool enabled = true;
        }

        public class MonoBehaviour : Behaviour
        {
                // Runs one of Unity's messages (Awake, FixedUpdate, Update) where the script has it
                internal void Call(string message) => GetType()
                        .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        public class Transform : Component
        {
                internal readonly List<Transform> children = new();
                private Transform _parent;

                public Vector3 localPosition;

                public Transform parent
                {
                        get => _parent;
                        set
                        {
                                _parent?.children.Remove(this);
                                _parent = value;
                                value?.children.Add(this);
                        }
                }

                /// <summary>
                /// Only offsets are summed here. Unity also applies each parent's rotation and
                /// scale.
                /// </summary>
                public Vector3 position => _parent ? _parent.position + localPosition : localPosition;

                /// <summary>
                /// This only subtracts the position. Unity also undoes rotation and scale.
                /// </summary>
                public Vector3 InverseTransformPoint(Vector3 point) => point - position;
        }

        public struct Vector3
        {
                public float x, y, z;

                public Vector3(float x, float y, float z)
                {
                        this.x = x;
                        this.y = y;
                        this.z = z;
                }

                public static Vector3 zero => new();

                public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

                public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

                public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

                public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
        }

        public struct Bounds
        {
                public Vector3 center, extents;

                public Bounds(Vector3 center, Vector3 size)
                {
                        this.center = center;
                        extents = size * .5f;
                }

                public Vector3 size => extents * 2;

                public Vector3 min => center - extents;

                public Vector3 max => center + extents;

                public void SetMinMax(Vector3 min, Vector3 max)
                {
                        extents = (max - min) * .5f;
                        center = min + extents;
                }

                public void Encapsulate(Vector3 point) => SetMinMax(
                        new Vector3(Math.Min(min.x, point.x), Math.Min(min.y, point.y), Math.Min(min.z, point.z)),
                        new Vector3(Math.Max(max.x, point.x), Math.Max(max.y, point.y), Math.Max(max.z, point.z)));
        }

        public static class Mathf
        {
                public static float Max(float a, float b) => Math.Max(a, b);

                public static float Abs(float f) => Math.Abs(f);
        }

        public enum LogType { Error }

        public static class Application
        {
                public delegate void LogCallback(string condition, string stackTrace, LogType type);

                // One a thread here, so that tests running side by side hear only their own logs
                [ThreadStatic] internal static LogCallback LogMessageReceived;

                public static event LogCallback logMessageReceived
                {
                        add => LogMessageReceived += value;
                        remove => LogMessageReceived -= value;
                }
        }

        public static class Debug
        {
                public static void LogError(object message)
                {
                        Console.Error.WriteLine($"Error: {message}");
                        Application.LogMessageReceived?.Invoke(message.ToString(), Environment.StackTrace, LogType.Error);
                }
        }

        public class Collider : Behaviour
        {
                public bool isTrigger;
        }

        public class CapsuleCollider : Collider
        {
                public Vector3 center;
                public float height, radius;
        }

        public class SkinnedMeshRenderer : Component
        {
                public Transform rootBone;
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class SerializeField : Attribute;

        public class AnimationClip : Object
        {
                public float length;
        }

        public class AnimationState
        {
                public string name;
                public AnimationClip clip;
                public float time, speed = 1;
                public bool enabled;
        }

        // The legacy Animation component: a state a clip; Play plays the state of its clip, Stop stops and rewinds all
        public class Animation : Behaviour, IEnumerable
        {
                private readonly List<AnimationState> _states = new();

                public AnimationClip clip;

                public bool isPlaying => _states.Any(x => x.enabled);

                public AnimationState this[string name] => _states.First(x => x.name == name);

                public void AddClip(AnimationClip clip, string newName) =>
                        _states.Add(new AnimationState { name = newName, clip = clip });

                public void Play()
                {
                        foreach (var state in _states) state.enabled = state.clip == clip;
                }

                public void Stop()
                {
                        foreach (var state in _states)
                        {
                                state.enabled = false;
                                state.time = 0;
                        }
                }

                public IEnumerator GetEnumerator() => _states.GetEnumerator();

                internal void Sample(float deltaTime)
                {
                        // Time moves with no wrap mode, so it can pass the clip's length or go
                        // below 0 while the state stays enabled. Unity applies the clip's wrap
                        // mode.
                        foreach (var state in _states.Where(x => x.enabled)) state.time += state.speed * deltaTime;
                }
        }

        // The engine's frame: FixedUpdate, then Update, on the enabled scripts of these GameObjects and their
        // children; then their playing animation states move on by deltaTime times their speed
        public static class EngineFrame
        {
                /// <summary>
                /// FixedUpdate runs exactly once per frame here, while Unity runs it on its own
                /// fixed timestep, possibly several times or none in a frame.
                /// </summary>
                public static void Run(float deltaTime, params GameObject[] gameObjects)
                {
                        var scripts = gameObjects.SelectMany(x => x.GetComponentsInChildren<MonoBehaviour>()).ToList();
                        foreach (var message in new[] { "FixedUpdate", "Update" })
                                foreach (var script in scripts.Where(x => x.enabled)) script.Call(message);
                        foreach (var animation in gameObjects.SelectMany(x => x.GetComponentsInChildren<Animation>()))
                                animation.Sample(deltaTime);
                }
        }
}
