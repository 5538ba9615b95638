/// <summary>
/// A node of the pathfinding graph. GetDistance is the estimate AStarPathfinding uses as its
/// heuristic, so it must never exceed the real cost between the two nodes.
/// </summary>
public interface IGraphNode
{
	int GetDistance(IGraphNode other);
}
