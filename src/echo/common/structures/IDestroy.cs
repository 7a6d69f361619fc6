namespace echo.common.structures
{
	/// <summary>
	/// 销毁
	/// </summary>
	public interface IDestroy
	{
		/// <summary>
		/// A MonoBehaviour implementing this also gets OnDestroy called by Unity, by name.
		/// </summary>
		void OnDestroy ();
	}
}
