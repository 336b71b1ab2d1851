// Stand-in for the rest of the Unity engine that the game calls (UnityEngine, UnityEngine.UI,
// UnityEngine.Events, UnityEngine.SceneManagement, UnityEngine.AI) and for TextMesh Pro (TMPro):
// sounds, lights, the camera, particles, UI images, labels, events, scenes and navigation agents.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>What has played, in order: null stands for the source's own clip.</summary>
        internal readonly List<AudioClip> played = new List<AudioClip>();
        internal bool isPlaying;

        public void Play()
        {
            // Play sets isPlaying and nothing here ever clears it, whereas in Unity it turns false
            // once a non-looping clip ends.
            isPlaying = true;
            played.Add(null);
        }

        public void PlayOneShot(AudioClip _clip) => played.Add(_clip);
    }

    public class Light : Behaviour
    {
        [SerializeField]
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public class ParticleSystem : Component
    {
        /// <summary>Where each play happened.</summary>
        internal readonly List<Vector3> plays = new List<Vector3>();

        public void Play() => plays.Add(transform.position);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        [SerializeField]
        float fill = 1f;

        public float fillAmount
        {
            get => fill;
            set => fill = System.Math.Clamp(value, 0f, 1f);
        }
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Behaviour
    {
        [UnityEngine.SerializeField]
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public class AsyncOperation
    {
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string _sceneName, LoadSceneMode _mode) => Engine.RequestLoad(_sceneName);

        public static AsyncOperation UnloadSceneAsync(string _sceneName)
        {
            Engine.Unload(_sceneName);
            return new AsyncOperation();
        }

        /// <summary>
        /// LoadScene ignores its mode and this always reports Additive, whereas Unity applies the
        /// mode it is given and passes that mode to sceneLoaded.
        /// </summary>
        internal static void RaiseLoaded(Scene _scene) => sceneLoaded?.Invoke(_scene, LoadSceneMode.Additive);

        internal static void Reset() => sceneLoaded = null;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        [SerializeField]
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 velocity { get; private set; }

        Vector3? destination;

        /// <summary>
        /// Any target is accepted and true is returned with no path check, whereas Unity returns
        /// false when the destination cannot be requested.
        /// </summary>
        public bool SetDestination(Vector3 _target)
        {
            destination = _target;
            return true;
        }

        /// <summary>Straight toward the destination at speed, once a surface is baked.</summary>
        internal void Step()
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || !NavMeshSurface.baked || destination == null)
            {
                return;
            }
            var toTarget = destination.Value - transform.position;
            float step = System.Math.Min(speed * Time.deltaTime, toTarget.magnitude);
            var move = toTarget.normalized * step;
            transform.position += move;
            velocity = move / Time.deltaTime;
        }
    }

    public class NavMeshSurface : Behaviour
    {
        internal static bool baked;

        public void BuildNavMesh() => baked = true;
    }
}
