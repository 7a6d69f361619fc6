using System.Collections.Generic;

namespace echo.common.graph
{
    public interface IGraph<N, E>
        where N : INode
        where E : IEdge
    {
        int NodesCount { get; }

        IEnumerable<N> Nodes { get; }

        IEnumerable<E> Edges { get; }

        N GetNode(int index);

        /// <summary>
        /// The edges leaving the node at index.
        /// </summary>
        IEnumerable<E> GetEdgesByNode(int index);
    }
}
