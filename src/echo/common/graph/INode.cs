/*
 * Cloneable graph node whose only data is a settable integer index.
 */
using System;

namespace echo.common.graph
{
	public interface INode : ICloneable
	{ 
		int Index
		{
			get;set;
		}
	}
}
