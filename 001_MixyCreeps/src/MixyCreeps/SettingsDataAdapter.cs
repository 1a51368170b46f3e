/*
 * The player's sound and vibration settings, saved in settings.json. Changing a mute flag or a
 * volume posts the matching event, so the sound managers apply it to the sources already playing.
 */
using System;
using Altator.MessageSystem;

namespace MixyCreeps
{
    public class SettingsDataAdapter : SavedDataAdapter, ISettingsDataAdapter
    {
        [Serializable]
        private class Saved
        {
            public bool muteFX;
            public float volumeFX = 1f;
            public bool muteMusic;
            public float volumeMusic = 1f;
            public bool vibration = true;
        }

        private readonly Saved saved;

        public SettingsDataAdapter() : base("settings.json")
        {
            saved = Read<Saved>() ?? new Saved();
        }

        public bool MuteFX { get { return saved.muteFX; } set { saved.muteFX = value; Changed(EventNames.TOGGLE_MUTE_FX); } }
        public float VolumeFX { get { return saved.volumeFX; } set { saved.volumeFX = value; Changed(EventNames.CHANGE_VOLUME_FX); } }
        public bool MuteMusic { get { return saved.muteMusic; } set { saved.muteMusic = value; Changed(EventNames.TOGGLE_MUTE_MUSIC); } }
        public float VolumeMusic { get { return saved.volumeMusic; } set { saved.volumeMusic = value; Changed(EventNames.CHANGE_VOLUME_MUSIC); } }
        public bool Vibration { get { return saved.vibration; } set { saved.vibration = value; Write(saved); } }

        /// <summary>
        /// The listeners read the new value from DataCenter.SettingsData, so the event carries none.
        /// </summary>
        private void Changed(string eventName)
        {
            Write(saved);
            EventManager.Instance.PostNotification(eventName, this);
        }
    }
}
