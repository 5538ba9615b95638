using System;
using System.Collections.Generic;

/// <summary>
/// A* pathfinding algorithm.
/// More information available here, in the section "A* Search Algorithm"
/// http://en.wikipedia.org/wiki/A*_search_algorithm#Pseudocode
/// </summary>
class AStarPathfinding : IPathfinding
{
	public override List<T> FindPath<T>(Dictionary<T, Dictionary<T, int>> edges, T originNode, T destinationNode)
	{
		// The frontier has no decrease-key. An improved node is enqueued again, and its older
		// entry is later dequeued and expanded once more.
		var frontier = new HeapPriorityQueue<T>();
		frontier.Enqueue(originNode, 0);

		var cameFrom = new Dictionary<T, T> { { originNode, default(T) } };

		var costSoFar = new Dictionary<T, int>();
		costSoFar.Add(originNode, 0);

		while (frontier.Count != 0)
		{
			var current = frontier.Dequeue();

			if (current.Equals(destinationNode))
			{
				break;
			}

			var neighbours = GetNeigbours(edges, current);

			foreach (var next in neighbours)
			{
				var newCost = costSoFar[current] + edges[current][next];
				if (!costSoFar.ContainsKey(next) || newCost < costSoFar[next])
				{
					costSoFar[next] = newCost;
					cameFrom[next] = current;

					// Priority is the cost so far plus the GetDistance estimate to the
					// destination. Paths are shortest only if that estimate never exceeds the real
					// remaining cost.
					var fScore = newCost + Heuristic(destinationNode, next);

					frontier.Enqueue(next, fScore);
				}
			}

		}

		//here we don't have a valid path
		var path = new List<T>();
		// An unreachable destination never enters cameFrom, and the origin itself needs no step, so
		// in both cases the caller gets an empty list.
		if (!cameFrom.ContainsKey(destinationNode) || destinationNode.Equals(originNode))
		{
			return path;
		}

		// The result runs backwards and leaves out the origin: for A to B to C it is [C, B].
		path.Add(destinationNode);
		var pathNode = destinationNode;
		while (!cameFrom[pathNode].Equals(originNode))
		{
			var cameFromCurrent = cameFrom[pathNode];
			path.Add(cameFromCurrent);
			pathNode = cameFromCurrent;
		}

		// return path without the origin node
		return path;
	}

	private int Heuristic<T>(T a, T b) where T: IGraphNode
	{
		return a.GetDistance(b);
	}
}
