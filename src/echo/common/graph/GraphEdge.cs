/*
 * Graph edges: a default GraphEdge has both ends at the invalid node index and costs 1, while
 * NavGraphEdge sets all three values at construction.
 */
namespace echo.common.graph
{
    //边
    public class GraphEdge : IEdge
    {
        public int From { get; set; }
        public int To { get; set; }
        public float Cost { get; set; }

        public GraphEdge()
        {
            From = GraphNode.INVALID_NODE_INDEX;
            To = GraphNode.INVALID_NODE_INDEX;
            Cost = 1f;
        }

        public virtual object Clone()
        {
            return new GraphEdge() { From = From, To = To, Cost = Cost };
        }
    }

    //路径规划边
    public class NavGraphEdge : GraphEdge
    {
        public NavGraphEdge(int from, int to, float cost)
        {
            From = from;
            To = to;
            Cost = cost;
        }

        /// <summary>
        /// SparseGraph.AddEdge casts the clone to its edge type to build the reverse edge, so
        /// returning a plain GraphEdge here would make that cast throw.
        /// </summary>
        public override object Clone()
        {
            return new NavGraphEdge(From, To, Cost);
        }
    }
}
