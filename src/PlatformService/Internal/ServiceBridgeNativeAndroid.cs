/*
 * Calls into the Java ServiceBridge singleton through Unity's JNI wrappers. The constructor looks
 * up the Java class and calls its static getInstance once. callService and isServiceExist then
 * invoke the same-named Java methods on that object, passing the arguments unchanged.
 */
using UnityEngine;


namespace PlatformService.Internal
{
    public class ServiceBridgeNativeAndroid : ServiceBridgeNative
    {
        AndroidJavaClass javaClassServiceBridge;

        AndroidJavaObject javaServiceBridge;

        public ServiceBridgeNativeAndroid()
        {

            javaClassServiceBridge = new AndroidJavaClass("com.evrotra.game.android.service.ServiceBridge");

            javaServiceBridge = javaClassServiceBridge.CallStatic<AndroidJavaObject>("getInstance");

        }
        public override void callService(string callId, string serviceId, string data)
        {

            javaServiceBridge.Call("callService", new object[] { callId, serviceId, data });
        }

        public override bool isServiceExist(string serviceId)
        {

            return javaServiceBridge.Call<bool>("isServiceExist", serviceId);
        }
    }
}
