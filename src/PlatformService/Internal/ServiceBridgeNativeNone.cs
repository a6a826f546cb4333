/*
 * A native bridge with no services: isServiceExist always returns false and callService does
 * nothing, so ServiceBridgeImpl reaches only local services.
 */
using UnityEngine;

namespace PlatformService.Internal
{
    /// <summary>
    /// web等 没有 native service
    /// </summary>
    public class ServiceBridgeNativeNone : ServiceBridgeNative
    {


        public ServiceBridgeNativeNone()
        {
     
        }

        public override void callService(string callId, string serviceId, string data)
        {
        }

        public override bool isServiceExist(string serviceId)
        {
            return false;
        }
    }
}
