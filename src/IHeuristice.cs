/*
 * Returns a float value for a pair of node indices in a navigation graph.
 */
using echo.common.graph;

public interface IHeuristice<N, E>
	where N : NavGraphNode
	where E : NavGraphEdge
{
	float Calculate(IGraph<N, E> graph, int index1, int index2);
}
