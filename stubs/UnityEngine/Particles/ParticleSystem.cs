// Stand-in for UnityEngine.ParticleSystem: nothing is drawn. A system is playing from Play for
// main.duration seconds of scaled time (for ever when main.loop) until Stop; particles given by
// Emit live one second; IsAlive while it plays or such particles live. It plays when enabled if
// main.playOnAwake, and stops and clears when disabled. Child systems are not driven with their
// parent.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float duration = 1f;
        bool loop;
        bool playOnAwake = true;
        bool emissionEnabled = true;
        /// <summary>Seconds a particle given by Emit lives.</summary>
        const float particleLifetime = 1f;

        [NonSerialized] bool playing;
        [NonSerialized] float playEnd;
        /// <summary>Scaled time when the last particle given by Emit dies.</summary>
        [NonSerialized] float particlesEnd;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool isPlaying
        {
            get
            {
                if (playing && !loop && Time.time >= playEnd) playing = false;
                return playing;
            }
        }

        /// <summary>Does nothing while it already plays.</summary>
        public void Play()
        {
            if (isPlaying) return;
            playing = true;
            playEnd = Time.time + duration;
        }

        /// <summary>Stops emitting; particles already out live on.</summary>
        public void Stop() { playing = false; }

        public void Emit(int count)
        {
            if (count > 0) particlesEnd = Mathf.Max(particlesEnd, Time.time + particleLifetime);
        }

        public bool IsAlive() { return isPlaying || Time.time < particlesEnd; }

        internal override void EngineEnable()
        {
            if (playOnAwake) Play();
        }

        internal override void EngineDisable()
        {
            playing = false;
            particlesEnd = 0f;
        }

        /// <summary>The main settings, read and written through to the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get { return system.duration; } set { system.duration = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
            public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
        }
    }
}
