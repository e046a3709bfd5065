using System.Runtime.Serialization;

namespace HelperLibrary
{
    /// <summary>
    /// A implementation of the singleton pattern
    /// </summary>
    /// <typeparam name="T">The name of the implementing class</typeparam>
    public abstract class Singleton<T> where T : Singleton<T>
    {
        private static object _lock = new object();
        private static T _instance = null;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            // Creates the instance without calling a constructor, which lets the
                            // derived class keep its constructor private; field initialisers do
                            // not run either, so setup belongs in Init. The instance is published
                            // only after Init, so no other thread gets it half set up.
                            object singleton = FormatterServices.GetUninitializedObject(typeof(T));
                            if (singleton != null)
                            {
                                T instance = singleton as T;
                                instance.Init();
                                _instance = instance;
                            }
                        }
                    }
                }
                return _instance;
            }
        }

        protected virtual void Init() { }
    }
}
