using UnityEngine;

namespace BRAVARO
{
    // Constraint the Class instance T to instance type T
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        /// <summary>
        /// The scene's one T; looked up when first asked, and again once it is destroyed, as when a
        /// new scene is loaded.
        /// </summary>
        protected static T _instance;

        public static T GetInstance()
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }

            return _instance;
        }
    }
}
