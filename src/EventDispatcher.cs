/*
 * A name-keyed event bus. Listeners register a callback under a string name, and Dispatch calls
 * every callback stored for that name with one object argument; names with no listeners are
 * ignored.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// 事件派发器委托
/// </summary>
/// <param name="evt"></param>
public delegate void EventDispatcherDelegate(object evt);

/// <summary>
/// 全局事件派发器
/// </summary>
public class EventDispatcher : Singleton<EventDispatcher>, IEventDispatcher
{
    /// <summary>
    /// A list stays in the table once it is created, even after it becomes empty.
    /// </summary>
    Dictionary<string, List<EventDispatcherDelegate>> m_listeners = new Dictionary<string, List<EventDispatcherDelegate>>();
    /// <summary>
    /// 添加事件监听器
    /// </summary>
    /// <param name="evtName">事件名</param>
    /// <param name="callback">回调方法</param>
    public void AddListener(string evtName, EventDispatcherDelegate callback)
    {
        List<EventDispatcherDelegate> listeners = null;
        if (m_listeners.TryGetValue(evtName, out listeners))
        {
            // Remove followed by Add keeps each callback at most once per name and moves a
            // re-added callback to the end of the call order.
            listeners.Remove(callback);
            listeners.Add(callback);
        }
        else
        {
            listeners = new List<EventDispatcherDelegate>();
            listeners.Add(callback);
            m_listeners.Add(evtName, listeners);
        }
    }
    /// <summary>
    /// 移除事件监听器
    /// </summary>
    /// <param name="evtName">事件名</param>
    /// <param name="callback">回调方法</param>
    public void RemoveListener(string evtName, EventDispatcherDelegate callback)
    {
        List<EventDispatcherDelegate> listeners = null;
        if (m_listeners.TryGetValue(evtName, out listeners))
        {
            // Since AddListener never stores duplicates, the first Remove takes the callback out
            // and later passes find nothing to remove.
            for (int i = 0; i < listeners.Count; i++)
            {
                listeners.Remove(callback);
            }
        }
    }
    /// <summary>
    /// 派发事件
    /// </summary>
    /// <param name="evtName">事件名</param>
    /// <param name="evt">事件参数</param>
    public void Dispatch(string evtName, object evt = null)
    {
        List<EventDispatcherDelegate> listeners = null;
        if (m_listeners.TryGetValue(evtName, out listeners))
        {
            // Calls go to a copy, so callbacks can add or remove listeners for this name without
            // disturbing the current pass; a listener removed mid-pass is still called in that
            // pass.
            EventDispatcherDelegate[] snapshot = listeners.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                snapshot[i](evt);
            }
        }
    }
}
