// Stand-in for the Unity engine: the host's side, what the Unity player does for a built game. It runs
// frames, loads levels that the host registers, sets serialized fields as a scene file would, registers
// prefabs and reports particle hits.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Rules the host adds, run at the start of each frame.</summary>
        public static event Action rules = () => { };

        const float frameLength = 1f / 60;

        /// <summary>Start, the engine's own work, Update, coroutines, then LateUpdate.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = frameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            rules();
            var components = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
            var scripts = components.OfType<MonoBehaviour>().ToArray();
            foreach (var m in scripts)
                if (Live(m) && !m.started)
                {
                    m.started = true;
                    m.Call("Start");
                }
            foreach (var c in components)
                if (Live(c))
                    c.Tick();
            foreach (var phase in new Action<MonoBehaviour>[] { m => m.Call("Update"), m => m.StepCoroutines(), m => m.Call("LateUpdate") })
                foreach (var m in scripts)
                    if (Live(m))
                        phase(m);
        }

        static bool Live(Component c) => c && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        /// <summary>Runs the seconds in frames of 1/60 s.</summary>
        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds / frameLength); i++)
                Frame();
        }

        public static void Level(int index, Action builder)
        {
            Application.levels[index] = builder;
        }

        /// <summary>Sets a field by name, private ones too, as the scene file would.</summary>
        public static void Set(object target, string field, object value)
        {
            var f = Object.Fields(target.GetType()).FirstOrDefault(x => x.Name == field);
            if (f == null)
                throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, value);
        }

        /// <summary>Takes the object out of the scene and lets Resources.Load find it under the path.</summary>
        public static void Prefab(string path, GameObject prefab)
        {
            foreach (var t in prefab.InChildren<Transform>(true).ToArray())
                GameObject.all.Remove(t.gameObject);
            Resources.prefabs[path] = prefab;
        }

        /// <summary>A particle of the system hit the collider: the event is recorded and OnParticleCollision sent.</summary>
        public static void ParticleHit(ParticleSystem system, Collider collider)
        {
            system.collisions.Clear();
            system.collisions.Add(new ParticleCollisionEvent { collider = collider });
            system.gameObject.SendMessage("OnParticleCollision", collider.gameObject);
        }
    }
}
