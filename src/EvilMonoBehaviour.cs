/*
 * Raises the optional onEnabled and onDisabled delegates when the component is enabled or
 * disabled; subclasses that override OnEnable or OnDisable must call the base method to keep
 * raising them.
 */
using UnityEngine;

public class EvilMonoBehaviour : MonoBehaviour
{
        public delegate void OnEnabled ();
        public OnEnabled onEnabled;

        public delegate void OnDisabled();
        public OnDisabled onDisabled;
        
        protected virtual void OnEnable ()
        {
                if (onEnabled != null) {
                        onEnabled();
                }
        }

        protected virtual void OnDisable ()
        {
                if (onDisabled != null) {
                        onDisabled();
                }
        }
}
