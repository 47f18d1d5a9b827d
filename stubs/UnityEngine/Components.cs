// Stand-in for the Unity engine: physics, meshes, particles, the animator, audio and the attributes the
// scripts use. Nothing detects contacts and nothing is drawn: the host sends the messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class PropertyAttribute : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }

    public class Collision { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        internal override void Tick()
        {
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class Material : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        /// <summary>The triangles of each submesh.</summary>
        public int[][] subMeshes = { new int[0] };

        /// <summary>All the triangles; setting them leaves one submesh.</summary>
        public int[] triangles
        {
            get { return subMeshes.SelectMany(x => x).ToArray(); }
            set { subMeshes = new[] { value }; }
        }

        /// <summary>Puts the meshes together, each under its matrix, with the triangles of its submesh.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            var offset = 0;
            triangles = combine.SelectMany(c =>
            {
                var first = offset;
                offset += c.mesh.vertices.Length;
                return c.mesh.subMeshes[c.subMeshIndex].Select(i => i + first);
            }).ToArray();
            vertices = combine.SelectMany(c => c.mesh.vertices.Select(c.transform.MultiplyPoint)).ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
        public int subMeshIndex;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials = new Material[0];

        public Material sharedMaterial
        {
            get { return sharedMaterials.FirstOrDefault(); }
            set { sharedMaterials = new[] { value }; }
        }
    }

    public struct ParticleCollisionEvent
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>
    /// Keeps live particles: each frame they age by deltaTime and move by their velocity, and those with
    /// no lifetime left are removed. Emission is a flag: the host decides what is emitted and what hits.
    /// </summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public uint randomSeed;
            public float lifetime;
            public Color color;
            public Vector3 position, velocity;
            public float size;
        }

        List<Particle> particles = new List<Particle>();
        uint lastSeed;
        internal List<ParticleCollisionEvent> collisions = new List<ParticleCollisionEvent>();
        public bool enableEmission = true;
        public int maxParticles = 1000;
        public float startLifetime = 5;

        public int particleCount => particles.Count;

        public void Emit(int count)
        {
            for (var i = 0; i < count && particles.Count < maxParticles; i++)
                particles.Add(new Particle { randomSeed = ++lastSeed, lifetime = startLifetime, color = Color.white, position = transform.position, size = 1 });
        }

        public int GetParticles(Particle[] particles)
        {
            var count = Math.Min(particles.Length, this.particles.Count);
            this.particles.CopyTo(0, particles, 0, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            this.particles = particles.Take(size).ToList();
        }

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            collisionEvents.AddRange(collisions.Where(e => e.collider.gameObject == go));
            return collisionEvents.Count;
        }

        internal override void Tick()
        {
            particles = particles.Select(p =>
            {
                p.lifetime -= Time.deltaTime;
                p.position += p.velocity * Time.deltaTime;
                return p;
            }).Where(p => p.lifetime > 0).ToList();
        }
    }

    /// <summary>Keeps the state playing on each layer, and sends a state's animation event one frame after it is played.</summary>
    public class Animator : Behaviour
    {
        // The controller asset, given by the host: its layer names, and the message each state's event sends.
        public string[] layers = { "Base Layer" };
        public Dictionary<string, string> events = new Dictionary<string, string>();
        public Dictionary<int, string> states = new Dictionary<int, string>();
        string pending;
        int due;

        public void Play(string stateName, int layer = -1)
        {
            states[Math.Max(layer, 0)] = stateName;
            if (events.TryGetValue(stateName, out var message))
            {
                pending = message;
                due = Time.frameCount + 1;
            }
        }

        public int GetLayerIndex(string layerName) => Array.IndexOf(layers, layerName);

        internal override void Tick()
        {
            if (pending == null || Time.frameCount < due)
                return;
            var message = pending;
            pending = null;
            gameObject.SendMessage(message);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }
}
