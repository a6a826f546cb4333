/*
 * Adapts a delegate to IService. The constructor requires a non-empty id and a callback, invoke
 * forwards the call id and data to that callback, and getId supplies the key registerService
 * stores it under.
 */
using UnityEngine;
using System;

namespace PlatformService
{
    public class CallbackService : IService
    {

        public delegate void Callback(string callId, string data);


        string id;
        Callback callback;

        public CallbackService(string id, Callback callback)
        {
            // An empty string is rejected with ArgumentNullException as well.
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }
            this.callback = callback;
            this.id = id;
        }

        public void invoke(string callId, string data)
        {
            callback(callId, data);
        }

        public string getId()
        {
            return id;
        }
    }
}
