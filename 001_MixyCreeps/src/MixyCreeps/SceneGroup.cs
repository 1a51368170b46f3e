/*
 * Lowercase identifiers for the intro, mix select, run, unlock level and loading scene groups.
 */
namespace MixyCreeps
{
    public enum SceneGroup
    {
        intro,
        mix_select,
        run,
        unlock_level,
        loading
    }
}
