/*
 * Plain data for one step of a planned path: source and target positions and a traversal cost.
 */
using UnityEngine;

public class PathEdge
{
	public Vector3 Source { get;set; }
	public Vector3 Target { get;set; }
	public float Cost { get;set; }

	public PathEdge(Vector3 source,Vector3 target,float cost)
	{
		this.Source = source;
		this.Target = target;
		this.Cost = cost;
	}
}
