/*
 * Cloneable graph edge running from one node index to another, with a float cost.
 */
using System;

namespace echo.common.graph
{
	public interface IEdge : ICloneable
	{ 
		int From {get;set;}
		int To {get;set;}
		float Cost {get;set;}
	}
}
