/*
 * Game-specific sound manager that adds a dedicated background music source and capped effect
 * playback on top of the pooled base. Awake creates the music source and later appends it to the
 * pool, so the settings events reach it through the music group. Event listeners drive the music:
 * tap-to-start plays the run clip once, and popup 4 opening and closing pauses and restarts it.
 * When the level ends, looping effects stop and a win or die clip plays, followed by the looping
 * end clip. Effect events start, stop or trigger named clips through PlayFx. PlayFx keeps a
 * per-name count of playing instances in audiosPerFx and refuses requests beyond
 * maxAudioSourcesPerFx.
 */
using Altator.MessageSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace MixyCreeps
{
    public class GameSoundManager : ASoundManager
    {
        [SerializeField]
        private AudioClip runGameClip;

        [SerializeField]
        private AudioClip endGameDieClip;

        [SerializeField]
        private AudioClip endGameWinClip;

        [SerializeField]
        private AudioClip endGameClip;

        private AudioSource bgMusicSource;

        [SerializeField]
        private int maxAudioSourcesPerFx = 4;

        private Dictionary<string, int> audiosPerFx = new Dictionary<string, int>();

        protected override void Awake()
        {
            bgMusicSource = gameObject.AddComponent<AudioSource>();
            // Routing to musicGroup is what lets the base's music mute and volume handlers reach
            // this source.
            bgMusicSource.outputAudioMixerGroup = musicGroup;

            base.Awake();
            sources.Add(bgMusicSource);
        }

        protected override void AddExtraListeners()
        {
            EventManager.Instance.AddListener("ON_TAP_TO_START", this, delegate (object sender, object[] @params)
            {
                PlayMainMusic();
            });

            EventManager.Instance.AddListener("ON_BEGIN_END", this, OnBeginEnd);

            EventManager.Instance.AddListener("OPEN_POPUP", this, delegate (object sender, object[] @params)
            {
                // The first parameter is cast to int, so this event must pass an int there; only
                // the pause popup affects the music.
                if ((int)@params[0] == (int)Popup.Pause)
                {
                    PauseBgMusic();
                }
            });

            EventManager.Instance.AddListener("CLOSE_POPUP", this, delegate (object sender, object[] @params)
            {
                if ((int)@params[0] == (int)Popup.Pause)
                {
                    ResumeBgMusic();
                }
            });

            EventManager.Instance.AddListener(EventNames.START_FX, this, StartFx);
            EventManager.Instance.AddListener(EventNames.STOP_FX, this, StopFx);
            EventManager.Instance.AddListener(EventNames.TRIGGER_FX, this, TriggerFx);
        }

        /// <summary>
        /// Looping effects stop first so they don't keep running under the end music. Params[0]
        /// must be a CauseOfEndLevel, and any CauseType other than 0 plays the die music, while 0
        /// plays the win music.
        /// </summary>
        private void OnBeginEnd(object sender, object[] Params)
        {
            DeactivateLoopingFX();

            if (((CauseOfEndLevel)Params[0]).CauseType != CauseType.Win)
            {
                PlayEndMusicDie();
                return;
            }

            PlayEndMusicWin();
        }

        protected override void RemoveExtraListeners()
        {
            EventManager.Instance.RemoveListener("ON_TAP_TO_START", this);
            EventManager.Instance.RemoveListener("ON_BEGIN_END", this);
            EventManager.Instance.RemoveListener("OPEN_POPUP", this);
            EventManager.Instance.RemoveListener("CLOSE_POPUP", this);

            EventManager.Instance.RemoveListener(EventNames.START_FX, this);
            EventManager.Instance.RemoveListener(EventNames.STOP_FX, this);
            EventManager.Instance.RemoveListener(EventNames.TRIGGER_FX, this);
        }

        /// <summary>
        /// Only looping sources on the fx group stop; one-shot effects play to their end.
        /// </summary>
        private void DeactivateLoopingFX()
        {
            foreach (AudioSource source in sources)
            {
                if (source.outputAudioMixerGroup == fxGroup && source.loop)
                    source.Stop();
            }
        }

        private void PlayMainMusic() => PlayBgMusic(runGameClip, false);

        private void PlayEndMusic() => PlayBgMusic(endGameClip, loop: true);

        private void PlayEndMusicWin()
        {
            PlayBgMusic(endGameWinClip, false);
            // Waits the win clip's length in scaled seconds, then switches to the looping end
            // clip; with a 2.5 s clip, PlayEndMusic runs 2.5 s later.
            StartCoroutine(RunAfterSeconds(endGameWinClip.length, PlayEndMusic));
        }

        private void PlayEndMusicDie()
        {
            PlayBgMusic(endGameDieClip, false);
            StartCoroutine(RunAfterSeconds(endGameDieClip.length, PlayEndMusic));
        }

        /// <summary>
        /// Reads the mute and volume settings at every play, because the settings handlers changed
        /// only the values already set on the source. Assigning the clip and calling Play starts it
        /// from the beginning.
        /// </summary>
        private void PlayBgMusic(AudioClip clip, bool loop)
        {
            bgMusicSource.clip = clip;
            bgMusicSource.mute = DataCenter.SettingsData.MuteMusic;
            bgMusicSource.volume = DataCenter.SettingsData.VolumeMusic;
            bgMusicSource.loop = loop;
            bgMusicSource.Play();
        }

        private void PauseBgMusic() => bgMusicSource.Pause();

        private void ResumeBgMusic() => bgMusicSource.Play();

        private void StartFx(object Sender, object[] Params)
        {
            PlayFx((string)Params[0], true);
        }

        private void StopFx(object Sender, object[] Params)
        {
            StopFx((string)Params[0]);
        }

        private void TriggerFx(object Sender, object[] Params)
        {
            // One-shot effects are dropped while timeScale is 0; looping StartFx requests are not
            // filtered this way.
            if (Time.timeScale != 0)
            {
                PlayFx((string)Params[0], false);
            }
        }

        /// <summary>
        /// Resolves the clip, checks the per-name cap, then sets a pooled source to the fx group
        /// with the current settings. The count rises at start, and a scaled-time coroutine lowers
        /// it after one clip length, even for looping clips or clips stopped early. With the
        /// default cap of 4, a fifth trigger of the same clip within one clip length is ignored.
        /// </summary>
        public void PlayFx(string fxName, bool loop)
        {
            AudioClip clip = FindClipByName(fxName);

            if (clip == null)
            {
                Debug.LogWarning("No audioclip registered with the name " + fxName);
                return;
            }

            AudioSource source = GetFreeAudio();
            if (GetFxCount(clip.name) >= maxAudioSourcesPerFx)
            {
                Debug.Log(clip.name + " maximum clips");
                return;
            }

            source.clip = clip;
            source.loop = loop;
            source.outputAudioMixerGroup = fxGroup;
            source.mute = DataCenter.SettingsData.MuteFX;
            source.volume = DataCenter.SettingsData.VolumeFX;
            source.Play();

            OnStartFx(clip.name);

            StartCoroutine(RunAfterSeconds(clip.length, () =>
            {
                OnStopFx(clip.name);
            }));
        }

        /// <summary>
        /// Zero for names never started.
        /// </summary>
        public int GetFxCount(string clipName)
        {
            if (audiosPerFx.ContainsKey(clipName))
                return audiosPerFx[clipName];

            else return 0;
        }

        /// <summary>
        /// Relies on OnStartFx having created the entry; for an unknown name the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public void OnStopFx(string clipname)
        {
            audiosPerFx[clipname]--;
        }

        public void OnStartFx(string clipname)
        {
            if (audiosPerFx.ContainsKey(clipname))
                audiosPerFx[clipname]++;
            else audiosPerFx[clipname] = 1;
        }

        /// <summary>
        /// Stops every pooled source holding that clip name, looping or not, and leaves the
        /// audiosPerFx count to the timed decrement.
        /// </summary>
        private void StopFx(string fxName) => StopClip(fxName);
    }
}
