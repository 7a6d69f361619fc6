namespace echo.common.structures
{
	/// <summary>
	/// 单件
	/// </summary>
	/// <remarks>
	/// 支持自动创建 <br>
	/// 注意！ 此接口约定不支持带参数的构造函数!!! <br>
	///目前构造函数必须设为public，否则会自动创建失败！！！(实体类也一样!!!查知原因!)
	/// </remarks>
	public interface ISingleton<T> where T : new()
	{
		/// <summary>
		/// The new() constraint requires T to have a public parameterless constructor.
		/// </summary>
		T Instance {
			get;
		}
	}
}
