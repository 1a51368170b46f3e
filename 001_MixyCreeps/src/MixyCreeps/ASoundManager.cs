/*
 * Base for sound managers that own a pool of AudioSource components on their own GameObject. Awake
 * fills the pool, and GetFreeAudio hands out an idle source or grows the pool, leaving subclasses
 * to set the clip, group and settings before playing. While enabled, it listens for mute and
 * volume events. On each one, it reads the current value from DataCenter.SettingsData and applies
 * it to every pooled source routed to the matching mixer group. Pause, resume and stop by name
 * touch every pooled source whose current clip has that name. Subclasses register their own events
 * through AddExtraListeners and RemoveExtraListeners, which run alongside the base registrations
 * in OnEnable and OnDisable.
 */
using Altator.MessageSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace MixyCreeps
{
    public abstract class ASoundManager : MonoBehaviour
    {
        /// <summary>
        /// Lookup table for FindClipByName, matched on AudioClip.name, so the first clip with a
        /// given name wins and null entries are skipped.
        /// </summary>
        [FormerlySerializedAs("clips")]
        [SerializeField]
        private AudioClip[] fxClips;

        /// <summary>
        /// Number of sources created up front in Awake; zero or less creates none, and the pool
        /// then grows only on demand.
        /// </summary>
        [SerializeField]
        private int defaultSouceCount = 3;

        [SerializeField]
        protected AudioMixerGroup musicGroup;

        [SerializeField]
        protected AudioMixerGroup fxGroup;

        /// <summary>
        /// Every source this component plays through; entries are only ever added, so the pool
        /// never shrinks.
        /// </summary>
        protected List<AudioSource> sources = new List<AudioSource>();

        protected virtual void Awake()
        {
            GenerateAudioSources();
        }

        /// <summary>
        /// Removes, by event name and this owner, everything OnEnable added, so a disabled manager
        /// stops reacting to settings events.
        /// </summary>
        private void OnDisable()
        {
            EventManager.Instance.RemoveListener("TOGGLE_MUTE_FX", this);
            EventManager.Instance.RemoveListener("TOGGLE_MUTE_MUSIC", this);
            EventManager.Instance.RemoveListener("CHANGE_VOLUME_FX", this);
            EventManager.Instance.RemoveListener("CHANGE_VOLUME_MUSIC", this);
            RemoveExtraListeners();
        }

        protected virtual void RemoveExtraListeners()
        {
        }

        private void OnEnable()
        {
            EventManager.Instance.AddListener("TOGGLE_MUTE_FX", this, OnToggleMuteFx);
            EventManager.Instance.AddListener("TOGGLE_MUTE_MUSIC", this, OnToggleMuteMusic);
            EventManager.Instance.AddListener("CHANGE_VOLUME_FX", this, OnChangeVolumeFx);
            EventManager.Instance.AddListener("CHANGE_VOLUME_MUSIC", this, OnChangeVolumeMusic);
            AddExtraListeners();
        }

        protected virtual void AddExtraListeners()
        {
        }

        private void OnToggleMuteFx(object Sender, object[] Params)
        {
            SetMute(fxGroup, DataCenter.SettingsData.MuteFX);
        }

        private void OnToggleMuteMusic(object Sender, object[] Params)
        {
            SetMute(musicGroup, DataCenter.SettingsData.MuteMusic);
        }

        private void OnChangeVolumeFx(object Sender, object[] Params)
        {
            SetVolume(fxGroup, DataCenter.SettingsData.VolumeFX);
        }

        private void OnChangeVolumeMusic(object Sender, object[] Params)
        {
            SetVolume(musicGroup, DataCenter.SettingsData.VolumeMusic);
        }

        private void GenerateAudioSources()
        {
            for (int i = 0; i < defaultSouceCount; i++)
            {
                CreateAudioSource();
            }
        }

        /// <summary>
        /// Returns the first source that is not playing and clears its clip, so name lookups no
        /// longer see the old clip. A paused source also reports not playing and can be handed out.
        /// When every source is busy, a new one is created and added to the pool.
        /// </summary>
        protected AudioSource GetFreeAudio()
        {
            for (int i = 0; i < sources.Count; i++)
            {
                if (!sources[i].isPlaying)
                {
                    sources[i].clip = null;
                    return sources[i];
                }
            }

            return CreateAudioSource();
        }

        /// <summary>
        /// Sources are 2D (spatialBlend 0) and never auto-play. They keep the default output, so
        /// ApplyToGroup with a non-null group reaches them only after a caller assigns
        /// outputAudioMixerGroup.
        /// </summary>
        private AudioSource CreateAudioSource()
        {
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            sources.Add(audioSource);

            audioSource.playOnAwake = false;
            audioSource.spatialBlend = 0f;

            return audioSource;
        }

        /// <summary>
        /// Sources with no clip are skipped, which includes any just handed out by GetFreeAudio.
        /// </summary>
        private void ApplyToSource(string clipName, Action<AudioSource> func)
        {
            foreach (AudioSource source in sources)
            {
                if (source.clip != null && source.clip.name == clipName)
                    func(source);
            }
        }

        /// <summary>
        /// A null group selects every pooled source; otherwise only sources routed to exactly that
        /// group are selected.
        /// </summary>
        private void ApplyToGroup(AudioMixerGroup group, Action<AudioSource> func)
        {
            foreach(AudioSource source in sources)
            {
                if (group == null || source.outputAudioMixerGroup == group)
                    func(source);
            }
        }

        /// <summary>
        /// Returns null with a warning when no clip has that name.
        /// </summary>
        protected AudioClip FindClipByName(string clipName)
        {
            foreach (AudioClip clip in fxClips)
            {
                if (clip != null && clip.name == clipName)
                    return clip;
            }

            Debug.LogWarning("Clip '" + clipName + "' not found");
            return null;
        }

        public void PauseClip(string clipName)
        {
            ApplyToSource(clipName, delegate (AudioSource source)
            {
                source.Pause();
            });
        }

        public void ResumeClip(string clipName)
        {
            ApplyToSource(clipName, delegate (AudioSource source)
            {
                source.UnPause();
            });
        }

        public void StopClip(string clipName)
        {
            ApplyToSource(clipName, delegate (AudioSource source)
            {
                source.Stop();
            });
        }

        /// <summary>
        /// With the default null group, every pooled source is stopped.
        /// </summary>
        public void StopGroup(AudioMixerGroup group = null)
        {
            ApplyToGroup(group, delegate (AudioSource source)
            {
                source.Stop();
            });
        }

        /// <summary>
        /// Changes only sources already routed to the group, so a source configured later has to
        /// read the setting itself when it starts playing.
        /// </summary>
        private void SetVolume(AudioMixerGroup group, float volume)
        {
            ApplyToGroup(group, delegate (AudioSource source)
            {
                source.volume = volume;
            });
        }

        private void SetMute(AudioMixerGroup group, bool mute)
        {
            ApplyToGroup(group, delegate (AudioSource source)
            {
                source.mute = mute;
            });
        }


        /// <summary>
        /// Coroutine helpers that wait and then fire the callback; they must be started with
        /// StartCoroutine, and WaitForSeconds uses scaled time, so a time scale of zero holds them
        /// back.
        /// </summary>
        protected IEnumerator RunAfterSeconds(float seconds, UnityEvent @event)
        {
            yield return new WaitForSeconds(seconds);
            @event.Invoke();
        }

        protected IEnumerator RunAfterSeconds(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
