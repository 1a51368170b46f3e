/*
 * Cause categories: a win, being squeezed, an item, or anything else.
 */
namespace MixyCreeps
{
    public enum CauseType
    {
        Win,
        Squeezed,
        Other,
        Item
    }
}
