// Stand-in for the game engine's events (UnityEngine.Events): listeners added at run time.
namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners form one multicast delegate; unlike Unity's events, there are no persistent,
    /// editor-set listeners.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void RemoveAllListeners()
        {
            listeners = null;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call)
        {
            listeners += call;
        }

        public void RemoveAllListeners()
        {
            listeners = null;
        }

        public void Invoke(T0 arg0)
        {
            listeners?.Invoke(arg0);
        }
    }
}
