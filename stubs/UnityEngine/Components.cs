// Stand-in for the Unity engine: animator, camera, sprite renderer and audio components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash;

        public bool IsName(string name)
        {
            return shortNameHash == Animator.StringToHash(name);
        }
    }

    /// <summary>Keeps the state last played. A state may carry an event function, standing for
    /// its clip's animation event, sent to the object in the frame's animation step.</summary>
    public class Animator : Behaviour
    {
        int state;
        Dictionary<int, string> events = new Dictionary<int, string>();

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name)
                hash = hash * 31 + c;
            return hash;
        }

        public void SetEvent(string stateName, string function)
        {
            events[StringToHash(stateName)] = function;
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName));
        }

        public void Play(int stateNameHash)
        {
            if (!isEnabled)
                return;
            // The new state shows at once in GetCurrentAnimatorStateInfo, while in Unity it shows
            // only after the next Animator update.
            state = stateNameHash;
            if (events.TryGetValue(stateNameHash, out string function))
                Engine.QueueEvent(gameObject, function);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { shortNameHash = state };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                // Takes the first live, enabled camera whatever its tag, while Unity's Camera.main
                // returns the first enabled camera tagged MainCamera.
                foreach (GameObject go in Engine.objects)
                    if (go.live && go.GetComponent<Camera>() is Camera c && c.isEnabled)
                        return c;
                return null;
            }
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            return Math.Abs(p.x - c.x) <= orthographicSize * aspect && Math.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        [NonSerialized]
        internal bool isVisible;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized]
        bool playing;
        /// <summary>What PlayOneShot has played, standing for the speaker.</summary>
        [NonSerialized]
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            // isPlaying stays true until Pause or Stop, while in Unity it turns false once the
            // clip ends.
            playing = clip != null;
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShots.Add(clip);
        }
    }
}
