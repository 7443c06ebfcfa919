/// <summary>
/// A named event set up in the inspector: firing it calls each of its listeners.
/// </summary>
[System.Serializable]
public class Invoker
{
    /// <summary>
    /// One target method to call when the invoker fires.
    /// </summary>
    [System.Serializable]
    public class Listener
    {
        public void Fire(string invokerName, bool debugInvoker, object[] parameters)
        {
            // TODO(skeleton)
        }
    }

    public string name;
    public bool readOnlyName;
    public bool debugInvoker;
    public Listener[] listeners;

    public Invoker(string name, bool readOnlyName)
    {
        this.name = name;
        this.readOnlyName = readOnlyName;
    }

    public void InitialiseInvokers()
    {
        // TODO(skeleton)
    }

    public void Fire(bool debug)
    {
        // TODO(skeleton)
    }
}
