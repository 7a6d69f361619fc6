/// <summary>
/// Base types for config rows and custom fields; their parse methods do nothing.
/// </summary>
public class BaseResData
{
    public static bool HasKey => false;
    public string ID;
    public virtual void FillData(string data)
    {

    }
}

public class BaseUserType
{
    public virtual void Init(string[] data, int start, int end)
    {

    }
}
