namespace echo.common.container
{
	/// <summary>
	/// Base of every battle system; Container is set when the container adds it.
	/// </summary>
	public class Aspect : IAspect
	{
		public IContainer Container { get; set; }
	}
}
