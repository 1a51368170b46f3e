/*
 * The contents a level-generation cell can hold, with None as the default value 0.
 */
namespace MixyCreeps.LevelGeneration
{
    public enum CellType
    {
        None,
        Wall,
        Door,
        Mine,
        GroundSpike,
        CeilingSpike,
        Coin,
        Key,
        Chest,
        BigChest,
        Path
    }
}
