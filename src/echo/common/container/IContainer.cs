using System.Collections.Generic;

namespace echo.common.container
{
	public interface IContainer
	{
		/// <summary>
		/// Every aspect in the order it was added.
		/// </summary>
		IEnumerable<IAspect> Aspects();

		/// <summary>
		/// The aspect stored under key, or under typeof(T).Name when key is null.
		/// </summary>
		T GetAspect<T>(string key = null) where T : IAspect;
	}
}
