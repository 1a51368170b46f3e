/*
 * Audio and haptic settings: separate mute flags and float volumes for effects and music, plus a
 * vibration toggle.
 */
namespace MixyCreeps
{
    /// <summary>
    /// Generic interface of the settings data adapter
    /// </summary>
    public interface ISettingsDataAdapter : IDataAdapter
    {
        bool MuteFX { get; set; }
        float VolumeFX { get; set; }
        bool MuteMusic { get; set; }
        float VolumeMusic { get; set; }
        bool Vibration { get; set; }
    }
}
