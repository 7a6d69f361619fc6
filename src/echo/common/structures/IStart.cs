namespace echo.common.structures
{
	/// <summary>
	/// 开始
	/// </summary>
	public interface IStart
	{
		/// <summary>
		/// OnStart is not a Unity message, so it runs only when called explicitly.
		/// </summary>
		void OnStart ();
	}
}
