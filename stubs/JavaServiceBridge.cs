// Stand-in for the Java side's service bridge on Android, under the Java class's full name. The
// host gives it the native services; a call's reply goes back as the Java side sends it, through
// UnityPlayer.UnitySendMessage to the ServiceBridge object's OnResp.
using System;
using System.Collections.Generic;
using System.Text.Json;
using com.unity3d.player;

namespace com.evrotra.game.android.service
{
    public class ServiceBridge
    {
        static ServiceBridge instance;

        readonly Dictionary<string, Func<string, string>> services = new Dictionary<string, Func<string, string>>();

        public static ServiceBridge getInstance()
        {
            if (instance == null)
            {
                instance = new ServiceBridge();
            }
            return instance;
        }

        /// <summary>
        /// The host's part: a native service, from a call's data to its reply's data.
        /// </summary>
        public void addService(string serviceId, Func<string, string> service)
        {
            services[serviceId] = service;
        }

        public bool isServiceExist(string serviceId)
        {
            return services.ContainsKey(serviceId);
        }

        public void callService(string callId, string serviceId, string data)
        {
            string reply = JsonSerializer.Serialize(new Dictionary<string, string> { { "callId", callId }, { "data", services[serviceId](data) } });
            UnityPlayer.UnitySendMessage("ServiceBridge", "OnResp", reply);
        }
    }
}
