//带参数的委托
public delegate void StrDelegate(string f);
public delegate void FloatDelegate(float f);
public delegate void IntDelegate(int f);
public delegate void VoidDelegate();
/// <summary>
/// Unlike the other delegates here, it takes nothing and returns a string.
/// </summary>
public delegate string FuncStringDelegate();
