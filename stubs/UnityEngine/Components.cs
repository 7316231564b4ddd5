// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): the components, attributes and
// namespaces that the game's scripts use, with only the members that they and the example host
// call. There is no renderer, animation or speaker: values are kept for the host to read, and
// sounds print a line.
using System;
using System.Collections.Generic;

namespace UnityEngine.Sprites { }

namespace UnityEngine.EventSystems { }

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => _values[name] = value;
        public void SetTrigger(string name) => _values[name] = true;

        /// <summary>For the host: the last value of a bool, or whether a trigger was ever set.</summary>
        public bool GetBool(string name) => _values.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[sound] play {gameObject.name}{(loop ? " (loop)" : "")}");
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine($"[sound] stop {gameObject.name}");
        }
    }

    /// <summary>Mass 1 and no drag: a force adds to the velocity, which moves the body each frame.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForceAtPosition(Vector2 force, Vector2 position) => velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
    }

    public class CircleCollider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}
