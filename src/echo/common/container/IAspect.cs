/*
 * Contract for objects that carry a settable reference to an IContainer.
 */
namespace echo.common.container
{
	public interface IAspect
	{
		IContainer Container { get; set; }
	}
}
