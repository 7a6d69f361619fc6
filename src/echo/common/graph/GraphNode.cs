using UnityEngine;

namespace echo.common.graph
{
    //节点
	public class GraphNode : INode, System.ICloneable
    {
        /// <summary>
        /// Marks a node that has no real index yet, which is how NavGraphNode starts.
        /// </summary>
        public const int INVALID_NODE_INDEX = -1;

        public int Index
        {
            get;
            set;
        }

        public GraphNode(int index = INVALID_NODE_INDEX)
        {
            Index = index;
        }

        public object Clone()
        {
            // A shallow copy of the node's own type, so a NavGraphNode keeps Position and ExtraInfo.
            return MemberwiseClone();
        }
    }

    //路径规划节点
    public class NavGraphNode : GraphNode
    {
        public Vector3 Position
        {
            get;
            protected set;
        }

        public object ExtraInfo
        {
            get;
            set;
        }

        public NavGraphNode(Vector3 pos)
            : base(GraphNode.INVALID_NODE_INDEX)
        {
            Position = pos;
        }
    }
}
