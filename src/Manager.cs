/*
 * Base for singleton managers; adds only a protected constructor over Singleton<T>.
 */
using echo.common.structures;

public abstract class Manager<T> : Singleton<T>  where T : new ()
{
    protected Manager() : base()
    {

    }    
}
