// Stand-in for Unity's drawing, sound and asset classes (Unity engine): nothing is rendered or heard, each keeps the state
// the game sets. Sprites and audio clips are blank named placeholders. Animator plays one clip of a set length and at its
// end calls the clip's animation event on its object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class ParticleSystem : Component
    {
        Burst[] bursts = new Burst[0];

        public bool isPlaying { get; private set; }

        public bool isStopped
        {
            get { return !isPlaying; }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public struct Burst
        {
            public Burst(float time, float count)
            {
                this.time = time;
                this.count = count;
                cycleCount = 1;
                repeatInterval = 0.01f;
            }

            public float time { get; set; }
            public float count { get; set; }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }
        }

        /// <summary>
        /// A view onto its particle system, as in Unity: setting a burst on a copy of the module changes the system.
        /// </summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Burst GetBurst(int index)
            {
                return system.bursts[index];
            }

            public void SetBurst(int index, Burst burst)
            {
                system.bursts[index] = burst;
            }

            public void SetBursts(Burst[] bursts)
            {
                system.bursts = (Burst[])bursts.Clone();
            }
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// There is no sound device here: nothing is heard.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>
    /// Plays its clip for clipLength seconds of game time once its object is active, then sends the clip's end event.
    /// </summary>
    public class Animator : MonoBehaviour
    {
        public float clipLength = 1f;
        public string clipEndEvent;
        float played;

        void Update()
        {
            played += Time.deltaTime;
            if (played >= clipLength && played - Time.deltaTime < clipLength && clipEndEvent != null)
            {
                gameObject.SendMessage(clipEndEvent);
            }
        }
    }
}
