// Stand-in for Unity's built-in components: bodies, renderers, text, animation, sound, colliders
// and the camera. Nothing is drawn or played and no physics moves bodies (not Unity's code).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        /// <summary>Changes the velocity at once; a continuous force acts for one physics step (0.02 s).</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float step = Engine.FrameTime;
            velocity += mode switch
            {
                ForceMode.Force => force * (step / mass),
                ForceMode.Acceleration => force * step,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }

        public bool IsSleeping() => velocity == Vector3.zero;
    }

    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last asked for with Play, and whether playback mode holds the animation still.</summary>
        public string playing = "";
        public bool playback;

        public void Play(string stateName) => playing = stateName;
        public void StartPlayback() => playback = true;
        public void StopPlayback() => playback = false;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public void Play() => PlayOneShot(clip);

        /// <summary>A sound that is heard is printed with its clip.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) Console.WriteLine("sound " + name + (clip is null ? "" : " " + clip.name));
        }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>A perspective camera looking along its forward axis, 60 degrees high, on a 720 x 1280 screen.</summary>
    public class Camera : Behaviour
    {
        public const float Width = 720, Height = 1280;
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                return null;
            }
        }

        float ViewHeight(float depth) => 2 * depth * (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = ViewHeight(v.z);
            return new Vector3((v.x / (h * Width / Height) + 0.5f) * Width, (v.y / h + 0.5f) * Height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = ViewHeight(position.z);
            var v = new Vector3((position.x / Width - 0.5f) * h * Width / Height, (position.y / Height - 0.5f) * h, position.z);
            return transform.position + transform.rotation * v;
        }
    }
}
