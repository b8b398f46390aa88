/// <summary>
/// A plain data record with a name, type text, value text and flag.
/// </summary>
public class LuaValueInfo
{
    public string name;
    public string valueType;
    public string valueStr;
    public bool isValue;
}
