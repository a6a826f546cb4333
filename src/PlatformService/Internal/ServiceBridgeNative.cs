using UnityEngine;


namespace PlatformService.Internal
{
    /// <summary>
    /// Lazily created singleton that wraps the platform's native service bridge.
    /// </summary>
    public abstract class ServiceBridgeNative
    {
        static ServiceBridgeNative instance = null;

        public abstract void callService(string callId, string serviceId, string data);

        public abstract bool isServiceExist(string serviceId);


        protected ServiceBridgeNative()
        {
      
        }

        public static ServiceBridgeNative getInstance()
        {
            if (instance == null)
            {
                // In the editor and on players other than Android, such as web, no native calls are
                // made; the Android player uses the Android bridge.
                if (Application.isEditor || Application.platform != RuntimePlatform.Android)
                {
                    instance = new ServiceBridgeNativeNone();
                }
                else
                {
                    instance = new ServiceBridgeNativeAndroid();
                }
            }
            return instance;
        }
    }
}
