/*
 * Lets a container notify its destroyable parts. OnDestroy walks the container's aspects in the
 * order Aspects() yields them, calls OnDestroy on each one that implements IDestroy, and skips the
 * rest.
 */
using echo.common.container;

namespace echo.common.structures {

	public interface IDestroy {
		void OnDestroy();
	}

	public static class DestroyExtensions {
		public static void OnDestroy(this IContainer container) {
			foreach (IAspect aspect in container.Aspects()) {
				IDestroy destroyable = aspect as IDestroy;

				if (destroyable != null) {
					destroyable.OnDestroy();
				}
			}
		}
	}

}
