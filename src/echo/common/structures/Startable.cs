/*
 * Starts a container's parts. OnStart calls OnStart on every aspect that implements IStart, in
 * Aspects() order, and ignores the aspects that do not.
 */
using echo.common.container;

namespace echo.common.structures {

	public interface IStart {
		void OnStart();
	}

	public static class StartExtensions {
		public static void OnStart(this IContainer container) {
			foreach (IAspect aspect in container.Aspects()) {
				IStart startable = aspect as IStart;

				if (startable != null) {
					startable.OnStart();
				}
			}
		}
	}
}
