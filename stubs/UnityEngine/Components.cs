// Stand-in for the Unity engine: components and assets that keep state without output (renderers, text, audio, light, particles, camera).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Material(Material source)
        {
            name = source.name; mainTexture = source.mainTexture; color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
    }

    public class Renderer : Component
    {
        Material mat;
        bool ownMaterial;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return mat; } set { mat = value; ownMaterial = false; } }
        // The renderer's own copy of its material, made on first use as Unity does.
        public Material material
        {
            get
            {
                if (!ownMaterial) { mat = mat == null ? new Material { name = "Default" } : new Material(mat) { name = mat.name + " (Instance)" }; ownMaterial = true; }
                return mat;
            }
            set { mat = value; ownMaterial = true; }
        }
        internal override void CopyFrom(Component source) { var r = (Renderer)source; enabled = r.enabled; mat = r.mat; }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        internal override void CopyFrom(Component source) { base.CopyFrom(source); time = ((TrailRenderer)source).time; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        internal override void CopyFrom(Component source) { text = ((TextMesh)source).text; }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        internal override void CopyFrom(Component source) { base.CopyFrom(source); text = ((GUIText)source).text; }
    }

    public class Light : Behaviour { }

    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
        public bool emit { get; set; } = true;
        public int particleCount { get; private set; }
        /// <summary>
        /// In Unity, Emit() gives off a number of particles between the emitter's minimum and
        /// maximum emission, and particles later expire; here each call adds one and the count
        /// never falls.
        /// </summary>
        public void Emit() { particleCount++; }
        public void Emit(int count) { particleCount += count; }
        internal override void CopyFrom(Component source) { var p = (ParticleEmitter)source; enabled = p.enabled; emit = p.emit; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity;
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying
        {
            get { return clip != null && Time.time < startedAt + clip.length / System.Math.Max(System.Math.Abs(pitch), 0.01f); }
        }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = float.NegativeInfinity; }
        /// <summary>
        /// Both overloads ignore their arguments and play nothing, unlike Unity, which plays the
        /// clip once over whatever the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        internal override void OnEngineEnable() { if (playOnAwake) Play(); }
        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var a = (AudioSource)source;
            clip = a.clip; pitch = a.pitch; playOnAwake = a.playOnAwake;
        }
    }

    // A plain orthographic view: one world unit is 100 pixels from the screen centre (or orthographicSize units
    // from the centre to the top, when orthographic), looking along +z; rotation is left out.
    public class Camera : Behaviour
    {
        public float fov { get; set; } = 60;
        public float depth { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// In perspective mode fov is ignored here and one unit is always 100 pixels at any
        /// distance, whereas Unity's perspective projection shrinks objects with depth according to
        /// fov.
        /// </summary>
        float unit { get { return orthographic ? 2 * orthographicSize / Screen.height : 0.01f; } }

        internal static IEnumerable<Camera> all
        {
            get { return Engine.behaviours.OfType<Camera>().Where(Engine.Live).OrderByDescending(c => c.depth).ToList(); }
        }
        public static Camera main { get { return all.FirstOrDefault(c => c.tag == "MainCamera"); } }

        /// <summary>
        /// Every ray runs parallel along +z from the unprojected point, even for a perspective
        /// camera; in Unity, perspective rays spread out from the camera's position.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward); }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x / unit, Screen.height / 2f + d.y / unit, d.z);
        }
        internal override void CopyFrom(Component source) { base.CopyFrom(source); var c = (Camera)source; fov = c.fov; depth = c.depth; orthographic = c.orthographic; orthographicSize = c.orthographicSize; }
    }
}
