/*
 * Plays a named clip on an AudioSource from GetFreeAudio, routing it to the effects or music mixer
 * group and applying that group's saved mute and volume before playback. Awake sets a single
 * static instance and its OnDestroy clears it, so callers reach the manager through Instance. When a
 * callback is given, a coroutine runs it after the clip's length.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class SoundManager : ASoundManager
    {
        private static SoundManager instance = null;
        public static SoundManager Instance
        {
            get
            {
                    return instance;
            }
        }

        protected override void Awake()
        {
            // Assigned before base.Awake runs, so anything that call triggers can already read
            // Instance.
            instance = this;
            base.Awake();
        }

        private void OnDestroy()
        {
            // Clears the static reference so Instance returns null once the live manager is destroyed.
            if (instance == this)
                instance = null;
        }

        /// <summary>
        /// Play Fx or Music clip by Name
        /// </summary>
        public void PlayClip(string clipName, bool loop = false, bool isFx = true, UnityEngine.Events.UnityEvent OnCLipEnd = null)
        {
            //Find the clip to play by name
            AudioClip clip = FindClipByName(clipName);

            //If no clip found, don't do anything
            if (clip != null)
            {
                //Get free audio source that is not playing anything
                AudioSource audio = GetFreeAudio();

                //Set the clip
                audio.clip = clip;

                //Set Loop based on provided value
                audio.loop = loop;

                if (isFx)
                {
                    audio.outputAudioMixerGroup = fxGroup;
                    audio.mute = DataCenter.SettingsData.MuteFX;
                    audio.volume = DataCenter.SettingsData.VolumeFX;
                    audio.Play();
                }
                else
                {
                    audio.outputAudioMixerGroup = musicGroup;
                    audio.mute = DataCenter.SettingsData.MuteMusic;
                    audio.volume = DataCenter.SettingsData.VolumeMusic;
                    audio.Play();
                }

                // The delay is clip.length whether or not loop is set.
                if(OnCLipEnd != null)
                    StartCoroutine(RunAfterSeconds(clip.length, OnCLipEnd));

            }
            else
            {
                // No AudioSource is touched when the lookup fails.
                Debug.LogWarning("No audioclip registered with the name " + clipName);
            }
        }
    }
}
