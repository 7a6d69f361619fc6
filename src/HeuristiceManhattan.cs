/*
 * Heuristic that sums the absolute x and y differences of two node positions and ignores z; for
 * example, (0,0,5) to (3,-4,0) gives 3+4 = 7.
 */
using UnityEngine;
using echo.common.graph;

public class HeuristiceManhattan<N, E> : IHeuristice<N, E> 
	where N:NavGraphNode
	where E:NavGraphEdge
{
	public static HeuristiceManhattan<N,E> Instance = new HeuristiceManhattan<N, E> ();

	public float Calculate (IGraph<N,E> graph,int index1,int index2) 
	{
		return Mathf.Abs (graph.GetNode(index1).Position.x - graph.GetNode(index2).Position.x) 
			+ Mathf.Abs (graph.GetNode(index1).Position.y - graph.GetNode(index2).Position.y);
	}
}
