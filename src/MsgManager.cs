using System.Collections.Generic;

/// <summary>
/// Delivers named messages to the observers added for them, in the order they were added.
/// </summary>
public class MsgManager : Manager<MsgManager>
{
    private Dictionary<string, List<MsgHandler>> m_observers = new Dictionary<string, List<MsgHandler>>();

    /// <summary>
    /// Adding the same handler twice makes it called twice.
    /// </summary>
    public void AddObserver(string name, MsgHandler handler)
    {
        List<MsgHandler> handlers;
        if (!m_observers.TryGetValue(name, out handlers))
        {
            handlers = new List<MsgHandler>();
            m_observers.Add(name, handlers);
        }
        handlers.Add(handler);
    }

    public void RemoveObserver(string name, MsgHandler handler)
    {
        List<MsgHandler> handlers;
        if (m_observers.TryGetValue(name, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    /// <summary>
    /// Observers may add or remove observers while a message is delivered: the message goes to
    /// those present when it was sent and not removed since.
    /// </summary>
    public void SendMessage(string name, params object[] msg)
    {
        List<MsgHandler> handlers;
        if (!m_observers.TryGetValue(name, out handlers))
        {
            return;
        }
        foreach (MsgHandler handler in handlers.ToArray())
        {
            if (handlers.Contains(handler))
            {
                handler(msg);
            }
        }
    }
}
