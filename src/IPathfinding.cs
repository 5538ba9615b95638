/*
 * Abstract base for path searches over a graph given as node-to-(neighbour-to-edge-cost) maps;
 * GetNeigbours returns an empty list for nodes without an entry.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Interface containing pathfinding algorighms.
/// </summary>
public abstract class IPathfinding
{
	public abstract List<T> FindPath<T>(Dictionary<T,Dictionary<T, int>> edges, T originNode, T destinationNode) where T : IGraphNode;

	protected List<T> GetNeigbours<T>(Dictionary<T, Dictionary<T, int>> edges, T node) where T : IGraphNode
	{
		if (!edges.ContainsKey(node))
			return new List<T>();

		return edges[node].Keys.ToList();
	}
}
