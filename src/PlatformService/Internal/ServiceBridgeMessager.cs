/*
 * Receives Unity SendMessage strings on the ServiceBridge GameObject and parses each JSON payload
 * with JsonUtility into a small holder class. It then hands the fields to the ServiceBridgeImpl
 * singleton: OnNotification passes type and data to handleOnNotification, and OnResp passes callId
 * and data to handleOnResp. It also forwards the Escape key to Lua each frame.
 */
using UnityEngine;
using LuaFramework;

namespace PlatformService.Internal
{
    /// <summary>
    /// 这个主要是从Android 把JSON格式的数据转换给Unity3D
    /// </summary>
    public class ServiceBridgeMessager : MonoBehaviour
    {

        public ServiceBridgeMessager()
        {
    
        }

        /// <summary>
        ///  android
        /// </summary>
        /// <param name="data"></param>
        public void OnNotification(string data)
        {

            Debug.Log("ServiceBridgeMessager.OnNotification:" + data); 
            NotificationData dataObject = JsonUtility.FromJson<NotificationData>(data);
            string type = dataObject.type;
            string nData = dataObject.data;
            Debug.Log("OnNotification:type="+type+",data="+nData);
            // ServiceBridge.getInstance only ever creates a ServiceBridgeImpl, so this cast yields
            // the bridge.
            ServiceBridgeImpl bridge = ServiceBridge.getInstance() as ServiceBridgeImpl;
            bridge.handleOnNotification(type, nData);
      
        }

        /// <summary>
        /// android
        /// </summary>
        /// <param name="data"></param>
        public void OnResp(string data)
        {

            Debug.Log("ServiceBridgeMessager.onResp:" + data);
            RespData dataObject = JsonUtility.FromJson<RespData>(data);
            string callId = dataObject.callId;
            string respData = dataObject.data;
            Debug.Log("OnResp:callId=" + callId + ",data=" + respData);

            ServiceBridgeImpl bridge = ServiceBridge.getInstance() as ServiceBridgeImpl;
            bridge.handleOnResp(callId, respData);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // On Android the back button arrives as Escape, so this lets ViewManager's
                // OnMenuBack handle back presses.
                LuaFramework.Util.CallMethod("ViewManager", "OnMenuBack");
            }            
        }
        /// <summary>
        /// The field names must match the JSON keys, since JsonUtility fills fields by name.
        /// </summary>
        private class NotificationData
        {

            public string type;

            public string data;
      
        }


        private class RespData
        {

            public string callId;

            public string data;

        }
    }
}
