/*
 * Gives each type T one shared instance, made with new T() the first time Instance is read.
 */
namespace echo.common.structures {
	public class Singleton<T> where T : new() {
		private static T s_instance = default(T);

		public static T Instance {
			get {
				if (s_instance == null) {
					s_instance = new T();
				}
				return s_instance;
			}
		}
	}
}
