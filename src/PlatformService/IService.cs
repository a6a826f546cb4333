namespace PlatformService
{
    /// <summary>
    /// A service that ServiceBridge calls by its id.
    /// </summary>
    public interface IService
    {
        void invoke(string callId, string data);

        string getId();
    }
}
