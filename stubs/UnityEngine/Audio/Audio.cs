// Stand-ins for UnityEngine.AudioClip, UnityEngine.AudioSource and UnityEngine.Audio.AudioMixerGroup:
// nothing is heard. A clip is a name and a length; a source is playing from Play until its clip's
// length has passed in unscaled time (for ever when it loops), and prints one line as it starts or
// resumes and as its mute or volume changes while playing; a mixer group is an asset compared by identity.
using System;
using System.Globalization;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int samples;
        int frequency;

        AudioClip() { }

        /// <summary>A clip of lengthSamples samples at frequency per second (no sound data here).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }

        public float length { get { return (float)samples / frequency; } }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip _clip;
        public bool loop;
        bool _mute;
        float _volume = 1f;
        public bool playOnAwake = true;
        public float spatialBlend;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        [NonSerialized] bool started;
        [NonSerialized] bool paused;
        /// <summary>Unscaled time at which the clip was (or would have been) at its start.</summary>
        [NonSerialized] float startTime;
        /// <summary>Seconds into the clip where it was paused.</summary>
        [NonSerialized] float pausedAt;

        /// <summary>A change heard on a playing source prints a line.</summary>
        public bool mute
        {
            get { return _mute; }
            set { if (value != _mute && isPlaying) Console.WriteLine("Audio: " + _clip.name + (value ? " muted" : " unmuted")); _mute = value; }
        }

        public float volume
        {
            get { return _volume; }
            set
            {
                if (value != _volume && isPlaying) Console.WriteLine("Audio: " + _clip.name + " volume " + value.ToString(CultureInfo.InvariantCulture));
                _volume = value;
            }
        }

        /// <summary>Giving the source another clip stops it.</summary>
        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (!ReferenceEquals(value, _clip)) Stop();
                _clip = value;
            }
        }

        /// <summary>Started, not paused or stopped, and (unless it loops) its clip not yet over.</summary>
        public bool isPlaying
        {
            get
            {
                if (started && !paused && !loop && Time.unscaledTime - startTime >= _clip.length) started = false;
                return started && !paused;
            }
        }

        /// <summary>Resumes a paused source where it was, or starts the clip from its beginning.</summary>
        public void Play()
        {
            if (paused)
            {
                UnPause();
                return;
            }
            if (!gameObject.IsLive || !isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (_clip == null) return;
            started = true;
            startTime = Time.unscaledTime;
            Print("play");
        }

        void Print(string what)
        {
            Console.WriteLine("Audio: " + what + " " + _clip.name + " (" + (loop ? "loop, " : "") + "volume "
                + volume.ToString(CultureInfo.InvariantCulture) + (mute ? ", muted" : "") + ")");
        }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            pausedAt = Time.unscaledTime - startTime;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startTime = Time.unscaledTime - pausedAt;
            Print("resume");
        }

        public void Stop()
        {
            started = false;
            paused = false;
        }

        internal override void EngineEnable()
        {
            if (playOnAwake) Play();
        }

        internal override void EngineDisable() { Stop(); }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>The engine loads groups from a mixer asset; the start makes them with new.</summary>
    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(string name) { this.name = name; }
    }
}
