// Stand-in for Unity's built-in components and assets the scripts touch: Camera, Mesh, MeshFilter,
// Material, MeshRenderer, Sprite, AudioClip, AudioSource, ParticleSystem, TrailRenderer and
// PlayableDirector. Nothing is drawn or heard: what would be is written to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => _colors[name] = value;

        public Color GetColor(string name) => _colors.TryGetValue(name, out var c) ? c : default;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class MeshRenderer : Component
    {
        internal MaterialPropertyBlock block;

        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Writes the clip's name while the source is enabled.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && gameObject.activeInHierarchy) Console.WriteLine($"[sound] {clip?.name}");
        }
    }

    /// <summary>Alive while playing: for its duration, or until stopped when it loops.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop;
        private bool _playing;
        private float _started;

        public void Play(bool withChildren = true)
        {
            _playing = true;
            _started = Time.time;
            Console.WriteLine($"[particle] {name} plays at {transform.position}");
        }

        public void Stop(bool withChildren = true) => _playing = false;

        public bool IsAlive(bool withChildren = true) => _playing && (loop || Time.time - _started < duration);
    }

    /// <summary>Records its object's world position each frame it moves, for `time` seconds.</summary>
    public class TrailRenderer : MonoBehaviour
    {
        public float time = 5;
        private readonly List<(Vector3 position, float time)> _points = new List<(Vector3, float)>();

        private void Update()
        {
            _points.RemoveAll(p => p.time < Time.time - time);
            if (_points.Count == 0 || _points[_points.Count - 1].position != transform.position) _points.Add((transform.position, Time.time));
        }

        public int positionCount => _points.Count;

        public int GetPositions(Vector3[] positions)
        {
            var count = Math.Min(positions.Length, _points.Count);
            for (var i = 0; i < count; i++) positions[i] = _points[i].position;
            return count;
        }

        public void SetPositions(Vector3[] positions)
        {
            for (var i = 0; i < Math.Min(positions.Length, _points.Count); i++) _points[i] = (positions[i], _points[i].time);
        }
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public void Play() => Console.WriteLine($"[timeline] {name} plays");
    }
}
