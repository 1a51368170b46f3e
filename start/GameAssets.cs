/*
 * The Resources assets the scripts load by path, and the assets the scene builders share (mixer
 * groups, clips), standing in for the project's asset files. Art is blank placeholders.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace MixyCreeps.Start
{
    public static partial class GameAssets
    {
        public static readonly AudioMixerGroup MusicGroup = new AudioMixerGroup("Music");
        public static readonly AudioMixerGroup FxGroup = new AudioMixerGroup("FX");

        public static void Register()
        {
            RegisterMenu();
            RegisterRun();
            Creatures.Register();
            RegisterEssences();
        }

        static AudioClip[] Clips(float seconds, params string[] names)
        {
            var clips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++) clips[i] = Build.Clip(names[i], seconds);
            return clips;
        }
    }
}
