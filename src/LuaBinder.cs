using LuaInterface;

/// <summary>
/// Binds every wrap to the Lua state.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        PlatformService_ServiceBridgeWrap.Register(L);
        PlatformService_Internal_ServiceBridgeImplWrap.Register(L);
        LuaFramework_BitOpWrap.Register(L);
        CreateViewToggleInfoWrap.Register(L);
    }
}
