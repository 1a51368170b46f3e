/*
 * String constants for the Invincible and Ignore tag names.
 */
namespace MixyCreeps
{
    public static class Tag
    {
        public const string INVINCIBLE = "Invincible";
        public const string IGNORE = "Ignore";
    }
}
