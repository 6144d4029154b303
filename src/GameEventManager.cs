/*
 * Keeps pending game events in two parallel static lists: each event type appears at most once,
 * with its data stored at the same index. NoticeTriggerEvent queues an event, CheckHasEvent and
 * IsEventExist let screens poll for it, GetEventCondData returns its data, and OverEvent removes
 * it. Every add and remove touches both lists at the same index, which keeps each type paired with
 * its data.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEventManager
{
    private static List<GameEventType> eventQueue = new List<GameEventType>();

    private static List<object> eventCondData = new List<object>();

    //注册事件 根据ui名称
    public static void RegisterEvent(GameEventType type, string uiName)
    {
    }

    //通知事件
    public static void NoticeTriggerEvent(GameEventType type, object data = null)
    {
        // A repeated notice for a type that is already pending is ignored along with its data, so
        // the first notice's data is kept until OverEvent.
        if (eventQueue.IndexOf(type) < 0)
        {
            eventQueue.Add(type);
            eventCondData.Add(data);
        }
    }

    //注册时处理事件
    static private void DealWithEventWhenNotice(GameEventType type)
    {
        GameEventSubscriber gameSubscriber = null;
        // Only firstLevup and levup have a subscriber here; any other type does nothing.
        switch(type)
        {
            case GameEventType.firstLevup:
                gameSubscriber = new FirstLevupSubscriber();
                break;
            case GameEventType.levup:
                gameSubscriber = new LevelUpSubscriber();
                break;
        }
        if (gameSubscriber != null)
        {
            gameSubscriber.DealWithEventWhenNotice();
        }
    }

    //检测是否有这个事件
    static public bool CheckHasEvent(GameEventType type, GameEventSubscriber subscriber)
    {
        // A null subscriber reports false even when the event is pending.
        if(subscriber == null)
        {
            return false;
        }
        if (eventQueue.IndexOf(type) >= 0)
        {
            // The callback runs but the event stays queued, so it is reported again on every check
            // until OverEvent removes it.
            subscriber.DealWithEventWhenCheck();
            return true;
        }
        return false;
    }

    //检测是否有这个事件
    static public bool IsEventExist(GameEventType type)
    {
        return eventQueue.IndexOf(type) >= 0;
    }

    //结束事件
    static public void OverEvent(GameEventType type)
    {
        int tmpIndex = eventQueue.IndexOf(type);
        if (tmpIndex >= 0)
        {
            // Removing the same index from both lists keeps the type-to-data pairing intact.
            eventQueue.RemoveAt(tmpIndex);
            eventCondData.RemoveAt(tmpIndex);
        }
    }

    //取数据
    static public object GetEventCondData(GameEventType type)
    {
        int tmpIndex = eventQueue.IndexOf(type);
        if (tmpIndex >= 0)
        {
            return eventCondData[tmpIndex];
        }
        else
        {
            // Returns null both for an absent event and for a pending event that was queued with
            // null data.
            return null;
        }
    }
}

/// <summary>
/// Base for screens that react to queued events; every hook is empty, so subclasses override only
/// the ones they need.
/// </summary>
public class GameEventSubscriber : MonoBehaviour
{
    //注册时处理事件
    public virtual void DealWithEventWhenNotice()
    {
    }

    /// <summary>
    /// Called by GameEventManager.CheckHasEvent while the checked event is still pending.
    /// </summary>
    public virtual void DealWithEventWhenCheck()
    {
    }

    //触发事件
    public virtual void TrigerEvent()
    {
    }

    //结束事件
    public virtual void OverEvent()
    {
    }
}
