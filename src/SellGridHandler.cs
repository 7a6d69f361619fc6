/// <summary>
/// Drag handler for the sell slot, using the base behavior unchanged.
/// </summary>
public class SellGridHandler : BaseGridHandler
{
}
