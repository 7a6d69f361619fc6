namespace echo.common.structures
{
	/// <summary>
	/// 更新
	/// </summary>
	public interface IUpdate
	{
		/// <summary>
		/// The caller passes deltaTime in, so it decides the time scale used.
		/// </summary>
		void OnUpdate (float deltaTime);
	}
}
