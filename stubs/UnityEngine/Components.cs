// Stand-in for the Unity engine (not rebuilt here): Animator, AudioSource, the 2D colliders and the
// types the scripts only take as parameters. Sound is not played: a start or stop is printed.
using System;

namespace UnityEngine
{
    /// <summary>SetTrigger makes the named state current. An animation event named by the prefab is sent that long after the object is enabled.</summary>
    public class Animator : Behaviour
    {
        internal string eventMethod;
        internal float eventTime;
        internal string state = "";
        private float enabledAt;
        private bool eventSent;

        public void SetTrigger(string name) { state = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }

        private void OnEnable() { enabledAt = Time.time; eventSent = false; }

        private void Update()
        {
            if (eventMethod == null || eventSent || Time.time - enabledAt < eventTime) return;
            eventSent = true;
            gameObject.SendMessage(eventMethod);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>isPlaying stays true for the clip's length of game time, or until Stop when it loops.</summary>
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get { return playing && (loop || Time.time - startedAt < clip.length); } }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            Console.WriteLine("[audio] play " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("[audio] stop " + clip.name);
            playing = false;
        }

        private void OnDisable() { playing = false; }
    }

    public class Collider2D : Component { }
    public class BoxCollider2D : Collider2D { }
    public class Rigidbody2D : Component { }
    public class Collider : Component { }
    public class Joint2D : Component { }
    public class RenderTexture : Object { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class ControllerColliderHit { }
}
