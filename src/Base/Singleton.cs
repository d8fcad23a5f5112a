using UnityEngine;

namespace Base.Singleton
{
    /// <summary>
    /// Instance is the live object of type T, set when it awakes. Subclasses do their own set-up in
    /// OnAwake.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = this as T;
            OnAwake();
        }

        protected virtual void OnAwake()
        {

        }
    }
}
