/// <summary>
/// A plain data record linking an object value, a key and a LuaValueInfo.
/// </summary>
public class SearchValueInfo
{
    public object value;
    public string key;
    public LuaValueInfo luaValueInfo;
}
