/*
 * A Unity component that calls one registered LooperDelegate every frame with Time.deltaTime.
 * doStart sets or replaces the delegate, doStop and OnDestroy clear it, and nothing runs while
 * none is set.
 */
using UnityEngine;


/// <summary>
/// 轮循回调
/// </summary>
public delegate void LooperDelegate(float deltaTime);

namespace LuaFramework
{
    public class LooperHandler : MonoBehaviour
    {
        private LooperDelegate _delegate;

        public LooperHandler()
        {

        }

        public void doStart(LooperDelegate d)
        {
            // Passing the delegate that is already set does nothing, not even the log; any other
            // delegate replaces the current one.
            if (_delegate == d)
            {
                return;
            }

            this._delegate = d;

            Debug.Log("LooperHandler.doStart");

        }

        public void doStop()
        {
            this._delegate = null;

            Debug.Log("LooperHandler.doStop");
        }

        protected void Awake()
        {
            Debug.Log("LooperHandler.Awake");
        }

        // Update is called once per frame
        protected void Update()
        {
            if (_delegate != null)
            {
                _delegate(Time.deltaTime);
            }
        }


        protected void OnDestroy()
        {
            this._delegate = null;

            Debug.Log("LooperHandler.OnDestroy");
        }
    } 	
} // end of namespace LuaFramework
