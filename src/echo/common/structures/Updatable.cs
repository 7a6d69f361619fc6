/*
 * Advances a container's parts. OnUpdate passes the same deltaTime to every aspect that implements
 * IUpdate, in Aspects() order, and skips the others.
 */
using echo.common.container;

namespace echo.common.structures {

	public interface IUpdate {
		void OnUpdate(float deltaTime);
	}

	public static class UpdateExtensions {
		public static void OnUpdate(this IContainer container, float deltaTime) {
			foreach (IAspect aspect in container.Aspects()) {
				IUpdate updatable = aspect as IUpdate;

				if (updatable != null) {
					updatable.OnUpdate(deltaTime);
				}
			}
		}
	}
}
