/*
 * Keeps one multicast ListenerW delegate per event name: adding combines a listener into it,
 * removing detaches one, and dispatching calls every listener for that name with the event object.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventDispatch {

    protected Dictionary<string, ListenerW> dicEvents = new Dictionary<string, ListenerW>();

    public void addEventListener(string eventType, ListenerW func)
    {
        if (dicEvents.ContainsKey(eventType))
        {
            dicEvents[eventType] += func;
        }
        else
        {
            dicEvents[eventType] = func;
        }
    }

    public void removeEventListener(string eventType, ListenerW func)
    {
        if (dicEvents.ContainsKey(eventType))
        {
            dicEvents[eventType] -= func;
            // Removing the last listener leaves null, so the key is dropped and a later add starts
            // a fresh entry.
            if (dicEvents[eventType]==null)
            {
                dicEvents.Remove(eventType);
            }
        }
    }
    public void dispatchEvent(EventW ev)
    {
        if (dicEvents.ContainsKey(ev.EventName)&&dicEvents[ev.EventName]!=null)
        {
            dicEvents[ev.EventName](ev);
        }
    }

    public void dispatchEvent(string eventName,EventW ev=null)
    {
        if (dicEvents.ContainsKey(eventName) && dicEvents[eventName] != null)
        {
            dicEvents[eventName](ev);
        }
    }
    
}
