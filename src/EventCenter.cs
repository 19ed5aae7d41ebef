using System;
using System.Collections.Generic;

public enum EGameEvent
{
    //农场进入
    Event_FarmEnterScene,
    //识别图
    Event_FarmTrackFound,
    Event_FarmTrackLost,
    Event_FarmTrackUpdate,
    //农田
    Event_FarmGetCurFarmLand,
    Event_FarmGetCurPlant,
    Event_FarmCreatePlant,
    Event_FarmGainPlant,
    Event_FarmSwipePlant,
    Event_FarmCancalSelect,
    Event_FarmGainAddFood,
    Event_FarmShowShovel,
    Event_FarmGetGood,
    Event_FarmNothingSelect,
    //牧场
    Event_FarmGetGround,
    Event_FarmCreateAnimal,
    Event_FarmGetCurAnimal,
    Event_FarmCancalAnimal,
    Event_FarmFeedFood,
    Event_FarmFeedOver,
    Event_FarmFreeCurAnimal,
    Event_FarmClickOtherAnimal,
    //激活
    Event_ActiveSuccess,
    Event_ActiveFail,
}

//事件中心  按事件保存监听  广播时调用同参数类型的监听
public static class EventCenter
{
    private static Dictionary<EGameEvent, Delegate> events = new Dictionary<EGameEvent, Delegate>();

    private static void Add(EGameEvent eventType, Delegate handler)
    {
        Delegate d;
        events.TryGetValue(eventType, out d);
        events[eventType] = Delegate.Combine(d, handler);
    }

    private static void Remove(EGameEvent eventType, Delegate handler)
    {
        Delegate d;
        if (!events.TryGetValue(eventType, out d))
            return;
        d = Delegate.Remove(d, handler);
        if (d == null)
            events.Remove(eventType);
        else
            events[eventType] = d;
    }

    private static T Get<T>(EGameEvent eventType) where T : class
    {
        Delegate d;
        events.TryGetValue(eventType, out d);
        return d as T;
    }

    public static void AddListener(EGameEvent eventType, Action handler) { Add(eventType, handler); }
    public static void AddListener<T>(EGameEvent eventType, Action<T> handler) { Add(eventType, handler); }
    public static void AddListener<T, U>(EGameEvent eventType, Action<T, U> handler) { Add(eventType, handler); }
    public static void AddListener<T, U, V>(EGameEvent eventType, Action<T, U, V> handler) { Add(eventType, handler); }

    public static void RemoveListener(EGameEvent eventType, Action handler) { Remove(eventType, handler); }
    public static void RemoveListener<T>(EGameEvent eventType, Action<T> handler) { Remove(eventType, handler); }
    public static void RemoveListener<T, U>(EGameEvent eventType, Action<T, U> handler) { Remove(eventType, handler); }

    public static void Broadcast(EGameEvent eventType)
    {
        Action a = Get<Action>(eventType);
        if (a != null) a();
    }

    public static void Broadcast<T>(EGameEvent eventType, T arg1)
    {
        Action<T> a = Get<Action<T>>(eventType);
        if (a != null) a(arg1);
    }

    public static void Broadcast<T, U>(EGameEvent eventType, T arg1, U arg2)
    {
        Action<T, U> a = Get<Action<T, U>>(eventType);
        if (a != null) a(arg1, arg2);
    }

    public static void Broadcast<T, U, V>(EGameEvent eventType, T arg1, U arg2, V arg3)
    {
        Action<T, U, V> a = Get<Action<T, U, V>>(eventType);
        if (a != null) a(arg1, arg2, arg3);
    }
}
