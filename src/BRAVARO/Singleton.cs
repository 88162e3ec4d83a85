using System;
using System.Reflection;

namespace BRAVARO
{
    // Constraint the Class instance T to instance type T
    public abstract class Singleton<T> where T : Singleton<T>
    {
        /// <summary>
        /// Shared by all callers; created lazily on the first GetInstance call and never replaced
        /// afterwards.
        /// </summary>
        protected static T _instance; // inheritable singleton instance
        protected Singleton() { }

        // Invoke Non-public default ctor()
        public static T GetInstance()
        {
            // Not locked, so two threads calling this at once could each construct an instance.
            if (_instance == null)
            {
                var type = typeof(T);

                // Find the non-public instance constructors of type T
                ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);

                // Pick the parameterless constructor
                ConstructorInfo ctor = Array.Find(ctors, c => c.GetParameters().Length == 0);

                // Throws when T declares only public constructors or none without parameters.
                if (ctor == null)
                {
                    throw new Exception("Non-public ctor() not found!");
                }

                _instance = ctor.Invoke(null) as T;
            }

            return _instance;
        }
    }
}
