/*
 * Defines the service bridge API and holds its singleton, created as a ServiceBridgeImpl on the
 * first getInstance call and reused after that. Callers register C# services, call services by id
 * with an optional reply callback, and register notification callbacks per type.
 */
namespace PlatformService
{
    public abstract class ServiceBridge
    {
        public delegate void ServiceRespCallback(string callId, string data);

        /// <summary>
        /// Despite the parameter name, handleOnNotification passes the notification type as the
        /// first argument.
        /// </summary>
        public delegate void NotificationCallback(string callId, string data);

        static ServiceBridge instance = null;

        public abstract void callService(string callId, string serviceId, string data);

        public abstract void callServiceResp(string callId, string serviceId, string data, ServiceRespCallback callback);

        public abstract void postServiceResp(string callId, string data);


        public abstract void setNotificationCallback(string type, NotificationCallback callback);

        public abstract void postNotification(string type, string data);


        public abstract void regsiterDefaults();

        public abstract bool isServiceExist(string serviceId);

        public abstract void registerService(IService service);

        public abstract string newCallId();


        protected ServiceBridge()
        {
      
        }

        public static ServiceBridge getInstance()
        {
            // No lock guards this check, so the first call should come from Unity's main thread,
            // where the implementation also creates its GameObject.
            if (instance == null)
            {
                instance = new PlatformService.Internal.ServiceBridgeImpl();
            }
            return instance;
        }
    }
}
