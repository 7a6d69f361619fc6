using UnityEngine;
using echo.common.graph;

public class HeuristiceEuclid<N,E> : IHeuristice<N,E> 
	where N :NavGraphNode
	where E : NavGraphEdge
{
	public static HeuristiceEuclid<N,E> Instance = new HeuristiceEuclid<N, E> ();

	/// <summary>
	/// Straight-line distance between node positions, e.g. (0,0,0) to (3,0,4) gives 5.
	/// </summary>
	public float Calculate (IGraph<N, E> graph, int index1, int index2)
	{
		return Vector3.Distance (graph.GetNode (index1).Position, graph.GetNode (index2).Position);
	}
}
