using System.Collections.Generic;

namespace echo.common.container
{
	/// <summary>
	/// Holds aspects by key; a key other than the type name lets a subclass be found as its base.
	/// </summary>
	public class Container : IContainer
	{
		private Dictionary<string, IAspect> m_aspects = new Dictionary<string, IAspect>();
		private List<IAspect> m_order = new List<IAspect>();

		public T AddAspect<T>(string key = null) where T : IAspect, new()
		{
			T aspect = new T();
			aspect.Container = this;
			m_aspects.Add(key ?? typeof(T).Name, aspect);
			m_order.Add(aspect);
			return aspect;
		}

		public T GetAspect<T>(string key = null) where T : IAspect
		{
			IAspect aspect;
			// A missing aspect gives default(T), e.g. an explore system in endless mode.
			if (m_aspects.TryGetValue(key ?? typeof(T).Name, out aspect))
			{
				return (T)aspect;
			}
			return default(T);
		}

		public IEnumerable<IAspect> Aspects()
		{
			return m_order;
		}
	}
}
