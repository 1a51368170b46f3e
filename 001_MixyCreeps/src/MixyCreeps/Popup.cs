/*
 * Identifiers for the confirmation, child unlocked, end run, new parent unlocked and pause popups.
 */
namespace MixyCreeps
{
    public enum Popup
    {
        Confirmation,
        ChildUnlocked,
        EndRun,
        NewParentUnlocked,
        Pause
    }
}
