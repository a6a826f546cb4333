/*
 * A Unity component whose Awake builds the ServiceBridge singleton, so its GameObject exists as
 * soon as the scene containing it loads.
 */
using UnityEngine;


namespace PlatformService
{
    /// <summary>
    /// 用来添加在第一个场景，提前初始化 ServiceBridge
    /// </summary>
    public class ServiceBridgeInitor : MonoBehaviour
    {

        public ServiceBridgeInitor()
        {
        }

        void Awake()
        {
            ServiceBridge.getInstance();
        }
    }
}
