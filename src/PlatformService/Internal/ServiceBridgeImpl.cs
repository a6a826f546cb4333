/*
 * Routes service calls either to C# services registered here or to the native bridge, and delivers
 * replies and notifications back through a persistent GameObject. Each call stores its reply
 * callback by call id, then invokes the service. The reply later arrives as a SendMessage on the
 * ServiceBridge object, whose ServiceBridgeMessager parses it and calls handleOnResp or
 * handleOnNotification. Notification callbacks are kept per type until replaced.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LuaFramework;

namespace PlatformService.Internal
{
    public class ServiceBridgeImpl : ServiceBridge
    {

        public const string NODE_NAME_ServiceBridge = "ServiceBridge";

        public const string Message_OnNotification = "OnNotification";

        public const string Message_OnResp = "OnResp";
        
        
        Dictionary<string, IService> services;

        GameObject goServiceBridge;

        Dictionary<string, ServiceRespCallback> servicesRespCallbacks = new Dictionary<string, ServiceRespCallback>();

        Dictionary<string, NotificationCallback> notificationCallbacks = new Dictionary<string, NotificationCallback>();


        public ServiceBridgeImpl()
        {
            services = new Dictionary<string, IService>();
            // The GameObject survives scene loads so replies and notifications keep a receiver.
            // Creating it requires Unity's main thread, so the bridge must first be built there.
            goServiceBridge = new GameObject(NODE_NAME_ServiceBridge);
            goServiceBridge.AddComponent<ServiceBridgeMessager>();
            GameObject.DontDestroyOnLoad(goServiceBridge);
        }



        public override void callService(string callId, string serviceId, string data)
        {
            callServiceResp(callId, serviceId, data, null);
        }

        public override void callServiceResp(string callId, string serviceId, string data, ServiceRespCallback callback)
        {
            // A null or empty callId is replaced by a generated one, which the caller only sees
            // later as the callback's first argument.
            if (string.IsNullOrEmpty(callId))
            {
                callId = newCallId();
            }
            IService s;
            // Local services are checked before native ones, so a local registration takes
            // priority over a native service with the same id.
            services.TryGetValue(serviceId, out s);
            // A reused callId overwrites the earlier callback; callService stores null, which
            // handleOnResp treats as no callback. It is stored before the call, as a C# service
            // may reply within invoke.
            if (s != null)
            {
                servicesRespCallbacks[callId] = callback;
                s.invoke(callId, data);
            }
            else {
                if (ServiceBridgeNative.getInstance().isServiceExist(serviceId))
                {
                    servicesRespCallbacks[callId] = callback;
                    ServiceBridgeNative.getInstance().callService(callId, serviceId, data);
                }
                else
                {
                    // Reached when neither side knows the id. Off Android, that means any id not
                    // registered locally.
                    throw new Exception("service not found [" + serviceId + "]");
                }
            }
        }

        public override void postServiceResp(string callId, string data)
        {

            // Only data is sent, and OnResp parses it as JSON with callId and data fields, so the
            // call id must be inside data for the reply to find its callback. SendMessage runs the
            // handler before returning.
            goServiceBridge.SendMessage(Message_OnResp, data);
        }

        public override void setNotificationCallback(string type, NotificationCallback callback)
        {
            notificationCallbacks[type] = callback;
        }

        public override void postNotification(string type, string data)
        {
            // The data must likewise be JSON holding type and data fields, and the notification
            // type is read from that JSON.
            goServiceBridge.SendMessage(Message_OnNotification, data);
        }

        public override bool isServiceExist(string serviceId)
        {
            // Native ids are checked first here, but a match on either side returns true.
            if (ServiceBridgeNative.getInstance().isServiceExist(serviceId))
            {
                return true;
            }
            return services.ContainsKey(serviceId);
        }

        public override void registerService(IService service)
        {
            // A later service with the same id replaces the earlier one.
            services[service.getId()] = service;
        }

        public override void regsiterDefaults()
        {

        }

        public override string newCallId()
        {
            // Uses local time to the millisecond plus a non-negative random int, which keeps two
            // calls in the same millisecond apart unless the random values collide.
            return "callId:" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + ":" + random.Next();
        }
        System.Random random = new System.Random();

        internal void handleOnNotification(string type, string nData)
        {
            NotificationCallback callback;
            notificationCallbacks.TryGetValue(type, out callback);
            if (callback == null)
            {
                Debug.LogWarning("no notification callback setup [" + type + "]");
                return;
            }
            // The callback stays registered, so every notification of this type reaches it.
            callback(type, nData);
        }

        internal void handleOnResp(string callId, string data)
        {
            ServiceRespCallback callback;
            servicesRespCallbacks.TryGetValue(callId, out callback);
            if (callback == null)
            {
                Debug.LogWarning("no service resp callback setup [" + callId + "]");
                return;
            }
            callback(callId, data);
            // The entry is removed only after the callback returns, so a reply callback runs once;
            // if it throws, the entry stays.
            servicesRespCallbacks.Remove(callId);
        }



    }
}
