// Plain stand-in of the Unity engine (its old API): the components that the game's scripts use, and the
// screen-pixel raycast. Nothing is drawn or heard: what would be is kept for the host to print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public float time, length;
        public float speed = 1;
        internal bool playing;
    }

    public class Animation : Component
    {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] { get { return _states[name]; } }
        // The scene's clips: a name and a length in seconds.
        public void AddClip(string name, float length) { _states[name] = new AnimationState { length = length }; }
        public void Play(string name) { _states[name].playing = true; }

        // A playing clip moves by speed × dt; one that runs out of [0, length] stops and rewinds.
        internal void Advance(float deltaTime)
        {
            foreach (AnimationState state in _states.Values)
            {
                if (!state.playing) continue;
                state.time += state.speed * deltaTime;
                if (state.time < 0 || state.time > state.length) { state.playing = false; state.time = 0; }
            }
        }
    }

    public class AudioSource : Component
    {
        // What the speaker played: the names of the sounds' objects, for the host to print and clear.
        public static readonly List<string> played = new List<string>();
        public void Play() { played.Add(name); }
    }

    public class Material : Object { public Color color; }
    public class Mesh : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshFilter : Component { public Mesh mesh; }
    public class TextMesh : Component { public string text; }
    public class Collider : Component { }

    public class Camera : Component
    {
        public float fieldOfView = 60;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        // Screen pixels are world x and y; the ray looks along z from the camera.
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = new Vector3(position.x, position.y, transform.position.z) }; }
    }

    public struct Ray { public Vector3 origin; }

    public struct RaycastHit { public Transform transform; }

    public static class Physics
    {
        // The nearest active collider on a layer of the mask whose box (position ± localScale / 2) holds the point.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.objects)
            {
                Vector3 p = go.transform.position, s = go.transform.localScale;
                if (!go.active || (layerMask & (1 << go.layer)) == 0 || go.GetComponent(typeof(Collider)) == null) continue;
                if (Math.Abs(ray.origin.x - p.x) > s.x / 2 || Math.Abs(ray.origin.y - p.y) > s.y / 2 || p.z >= nearest) continue;
                nearest = p.z;
                hit.transform = go.transform;
            }
            return hit.transform != null;
        }
    }
}
