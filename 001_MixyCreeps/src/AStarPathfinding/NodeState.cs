/*
 * The three states a node can hold during an A* pathfinding search.
 */
namespace AStarPathfinding
{
    public enum NodeState
    {
        Untested,
        Open,
        Closed
    }
}
