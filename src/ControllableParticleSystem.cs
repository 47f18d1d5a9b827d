/*
 * Wraps each live particle of the sibling ParticleSystem in a ParticleInstance, identified by the
 * particle's randomSeed, so that scripts can read and change individual particles after they are
 * emitted. On each LateUpdate, and on each Emit, SyncParticles copies the particles into a shared
 * buffer. It creates instances for new seeds, marks instances whose seed is gone as died, and
 * finds each instance's current slot again. It then applies the queued property writes, runs the
 * onUpdate handlers and writes the buffer back. Each instance keeps the buffer array it was
 * created with, so its getters read the synced data directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム開始後の粒のパラメータが制御できなかったりする, Unity標準のParticleSystemの欠点を補うコンポーネント.
/// パーティクルをPoolingしてたりしないので、パフォーマンスは標準のものに劣ります。
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class ControllableParticleSystem : MonoBehaviour {
    private ParticleSystem m_ps;
/// <summary>
/// Looks up the component once and reuses the cached reference afterwards.
/// </summary>
public ParticleSystem ps{get{return m_ps != null ? m_ps : m_ps = GetComponent<ParticleSystem>();}}
    private Transform m_tsm;
public Transform tsm{get{return m_tsm != null ? m_tsm : m_tsm = transform;}}
    public List<ParticleInstance> particleInstances = new List<ParticleInstance>();
    /// <summary>
    /// Starts as an empty lambda so that invoking it with no subscribers is valid.
    /// </summary>
    public event Action<ParticleInstance> onInstantiateParticle = x => { };
    /// <summary>
    /// Particle count at the end of the last change pass; the add, remove and reindex work only
    /// runs when the live count differs from it.
    /// </summary>
    int lastParticleCount = 0;
    /// <summary>
    /// Seeds that already have a ParticleInstance, so that a particle is wrapped only once.
    /// </summary>
    HashSet<uint> randomSeedCollection = new HashSet<uint>();
    ParticleSystem.Particle[] particleContainer;
    ParticleInstance latestParticleInstance;
    bool m_isAlive = true;

    /// <summary>
    /// パーティクルを1つ出します。Loopmを切った上で、Stopし、これを呼び出し続ければ自己の今操作可能なパーティクルが出せます。
    /// </summary>
    public ParticleInstance Emit()
    {
        CheckAndInit();
        // Syncing straight after the emit gives the new particle its instance now rather than at
        // the next LateUpdate; if no new seed turns up, the previously latest instance is
        // returned.
        ps.Emit(1);
        SyncParticles();
        return latestParticleInstance;
    }

    protected virtual void Awake()
    {
    }
    /// <summary>
    /// 全てのパーティクルがDiedをしたら、falseを返します.
    /// </summary>
    public bool IsAlive()
    {
        return m_isAlive;
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        SyncParticles();
        // Updated after the sync, so IsAlive reports the state as of the last LateUpdate.
        m_isAlive = ps.particleCount != 0;
    }

    private void SyncParticles()
    {
        CheckAndInit();
        ps.GetParticles(particleContainer);

        if (lastParticleCount != ps.particleCount)
        {
            if (lastParticleCount < ps.particleCount)
            {
                // Scans every live particle rather than only the tail, because the buffer order is
                // not assumed to keep new particles at the end.
                for (int particleIndex = 0; particleIndex < ps.particleCount; particleIndex++)
                {
                    uint seed = particleContainer[particleIndex].randomSeed;
                    if (!randomSeedCollection.Contains(seed))
                    {
                        randomSeedCollection.Add(seed);
                        ParticleInstance particleInstance = new ParticleInstance(particleContainer, seed, Time.time);
                        particleInstances.Add(particleInstance);
                        onInstantiateParticle(particleInstance);
                        latestParticleInstance = particleInstance;
                    }
                }
            }
            if (lastParticleCount > ps.particleCount)
            {
                // Builds the set of seeds still alive, so each instance check below is a set
                // lookup.
                HashSet<uint> liveSeeds = new HashSet<uint>();
                for (int particleIndex = 0; particleIndex < ps.particleCount; particleIndex++) {
                    liveSeeds.Add(particleContainer[particleIndex].randomSeed);
                }

                for (int particleInstanceIndex = 0; particleInstanceIndex < particleInstances.Count; particleInstanceIndex++)
                {
                    uint seed = particleInstances[particleInstanceIndex].randomSeed;
                    if (!liveSeeds.Contains(seed))
                    {
                        // Setting isDied fires the instance's onDied handlers before it leaves the
                        // list.
                        particleInstances[particleInstanceIndex].isDied = true;
                        particleInstances.RemoveAt(particleInstanceIndex);
                        randomSeedCollection.Remove(seed);
                        // Steps back because RemoveAt shifted the next element into this slot; for
                        // example, after removing index 2 of 5, the old index 3 is checked next as
                        // index 2.
                        particleInstanceIndex--;
                    }
                }
            }
            for (int particleInstanceIndex = 0; particleInstanceIndex < particleInstances.Count; particleInstanceIndex++)
            {
                int indexForNow = 0;
                // Linear search of the buffer for the instance's seed; a later match overwrites an
                // earlier one.
                for (int particleIndex = 0; particleIndex < ps.particleCount; particleIndex++) {
                    if (particleContainer[particleIndex].randomSeed == particleInstances[particleInstanceIndex].randomSeed)
                    {
                        indexForNow = particleIndex;
                    }
                }
                particleInstances[particleInstanceIndex].UpdateIndex(indexForNow);
            }

            lastParticleCount = ps.particleCount;
        }

        for (int particleInstanceIndex = 0; particleInstanceIndex < particleInstances.Count; particleInstanceIndex++)
        {
            // Queued setters write into the instance's buffer at its current index, and the
            // callback then copies that particle into this component's buffer at the same index.
            particleInstances[particleInstanceIndex].UpdateChanges(
                (changedParticle, index) =>
                {
                    particleContainer[index] = changedParticle;
                }
            );
        }

        for (int particleInstanceIndex = 0; particleInstanceIndex < particleInstances.Count; particleInstanceIndex++)
        {
            // Handlers run after this frame's changes are applied, so property writes made inside
            // them are queued until the next sync.
            particleInstances[particleInstanceIndex].Update();
        }
        // Writes back only the first particleCount entries, which are the live ones.
        ps.SetParticles(particleContainer, ps.particleCount);
    }

    private void CheckAndInit()
    {
        // Reallocates when the buffer is missing or smaller than maxParticles, so GetParticles can
        // always fill it.
        if (particleContainer == null || particleContainer.Length < ps.maxParticles)
        {
            particleContainer = new ParticleSystem.Particle[ps.maxParticles];
        }
    }

    /// <summary>
    /// A view onto one slot of the shared particle buffer, found by index and kept up to date by
    /// UpdateIndex.
    /// </summary>
    public class ParticleInstance
    {
        public ParticleInstance(ParticleSystem.Particle[] particleContainer, uint randomSeed, float emitTime)
        {
            this.particleContainer = particleContainer;
            this.emitTime = emitTime;
            this.randomSeed = randomSeed;
        }

        private bool m_isDied = false;
        public float emitTime
        {
            get; private set;
        }
        public bool isDied
        {
            get
            {
                return m_isDied;
            }
            set
            {
                // Only the first change to died fires onDied; the handlers are then replaced with
                // empty ones so they cannot fire again.
                if (value == true && !m_isDied)
                {
                    onDied();
                    onUpdate = () => { };
                    onDied = () => { };
                    lifetime = 0;
                }
                m_isDied = value;
            }
        }

        public float lifetime
        {
            get
            {
                return particleContainer[index].lifetime;
            }
            set
            {
                // The closure reads the index field when it runs, so the write lands on the
                // particle's slot as resolved at that sync; several writes are applied in order
                // and the last one wins.
                changeSetter += () =>
                {
                    particleContainer[index].lifetime = value;
                };
            }
        }

        public Color color
        {
            get
            {
                return particleContainer[index].color;
            }
            set
            {
                changeSetter += () =>
                {
                    particleContainer[index].color = value;
                };
            }
        }

        public Vector3 position
        {
            get
            {
                return particleContainer[index].position;
            }
            set
            {
                changeSetter += () =>
                {
                    particleContainer[index].position = value;
                };
            }
        }

        public Vector3 velocity
        {
            get
            {
                return particleContainer[index].velocity;
            }
            set
            {
                changeSetter += () =>
                {
                    particleContainer[index].velocity = value;
                };
            }
        }

        public float size
        {
            get
            {
                return particleContainer[index].size;
            }
            set
            {
                changeSetter += () =>
                {
                    particleContainer[index].size = value;
                };
            }
        }

        public uint randomSeed
        {
            get; private set;
        }

        private Action changeSetter = () => { };

        /// <summary>
        /// Applies every queued write, passes the resulting particle and its index to the callback,
        /// then empties the queue so each write is applied once.
        /// </summary>
        public void UpdateChanges(System.Action<ParticleSystem.Particle, int> changedParticleGetter)
        {
            changeSetter();
            changedParticleGetter(particleContainer[index], index);
        	changeSetter = () => { };
        }

        ParticleSystem.Particle[] particleContainer;
        int index;
        public event Action<ParticleCollisionEvent> onCollision = x => { };
        public event Action onUpdate = () => { };
        public event Action onDied = () => { };

        public void UpdateIndex(int index)
        {
            this.index = index;
        }

        public void Update()
        {
            onUpdate();
        }
    }
}
