// Stand-in for the Unity engine's built-in components. Where Unity only draws or plays (renderers,
// particles, audio, animation clips, movies) they keep the state the game sets and reads back, and
// record what was played; cameras and physics do the plain geometry against colliders' bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material instance;
        public bool enabled = true;
        /// <summary>As in Unity, reading the material gives this renderer its own copy.</summary>
        public Material material
        {
            get { return instance ?? (instance = new Material(new Shader()) { name = gameObject.name + " (Instance)" }); }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>The box the object covers, centred on it and sized by its scale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
            }
        }
    }

    public class BoxCollider : Collider { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Engine.LiveObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>A perspective ray through a point of the screen, in pixels from the bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float ny = (p.y / Screen.height * 2f - 1f) * tan;
            float nx = (p.x / Screen.width * 2f - 1f) * tan * Screen.width / Screen.height;
            return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1f));
        }

        /// <summary>Where a world point falls on the screen; z is its distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((v.x / (v.z * tan * aspect) + 1f) * 0.5f * Screen.width, (v.y / (v.z * tan) + 1f) * 0.5f * Screen.height, v.z);
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (GameObject g in Engine.LiveObjects().Where(o => o.activeInHierarchy))
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    float d;
                    if (c.enabled && c.bounds.IntersectRay(ray, out d) && d < best)
                    {
                        best = d;
                        hit = new RaycastHit { collider = c, transform = c.transform, distance = d, point = ray.GetPoint(d) };
                    }
                }
            return best < float.PositiveInfinity;
        }
    }

    /// <summary>Plays nothing; records each clip played, for the host to report.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> played = new List<string>();
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played.Add(clip != null ? clip.name : "null");
        }
    }

    /// <summary>Draws nothing; keeps the emission rate the game sets.</summary>
    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get { return system.rate; } set { system.rate = value; } }
        }
        internal float rate;
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
    }

    /// <summary>Keeps its bools; the state machine that would animate from them is not rebuilt.</summary>
    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    /// <summary>Animates nothing; records the last call.</summary>
    public class Animation : Behaviour
    {
        public string state = "stopped";
        public void Play() { state = "playing"; }
        public void Stop() { state = "stopped"; }
        public void Rewind() { state = "rewound"; }
    }

    public class LineRenderer : Renderer { }

    /// <summary>Every UI graphic has one beside it; keeps the alpha the game sets.</summary>
    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float value) { alpha = value; }
        public float GetAlpha() { return alpha; }
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    /// <summary>A device stand-in: records each movie played full screen.</summary>
    public static class Handheld
    {
        public static readonly List<string> moviesPlayed = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            moviesPlayed.Add(path);
            Debug.Log("Handheld: played movie " + path);
            return true;
        }
    }
}
