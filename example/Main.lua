-- The start's script: a BitOp call, a call to the native service echo, and the back key.
print(LuaFramework.BitOp.band(12, 10))

local bridge = PlatformService.ServiceBridge.getInstance()
bridge:callServiceResp("", "echo", "hello from Lua", function(callId, data)
    print("echo replied: " .. data)
end)

ViewManager = {}

function ViewManager.OnMenuBack()
    print("ViewManager.OnMenuBack: back key pressed")
end
