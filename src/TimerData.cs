/*
 * Timer entries that pair an id, an interval and a next-trigger tick with a callback and its
 * stored arguments. The abstract base lets entries with zero to three arguments share one type.
 * DoAction invokes the callback with whatever arguments have been set on the entry.
 */
using System;

/// <summary>
/// 璁℃椂鍣ㄦ暟鎹熀绫?
/// </summary>
internal abstract class AbsTimerData
{
    /// <summary>
    /// Exposed as Delegate so callers can handle every entry type alike; each subclass narrows it
    /// to its own Action type.
    /// </summary>
    public abstract Delegate Action { get; set; }

    public abstract void DoAction();

    // mId
    private uint m_nTimerId;
    public uint NTimerId
    {
        get { return m_nTimerId; }
        set { m_nTimerId = value; }
    }

    // 闂撮殧
    private int m_nInterval;
    public int NInterval
    {
        get { return m_nInterval; }
        set { m_nInterval = value; }
    }

    // 涓嬫瑙﹀彂鏃堕棿
    private ulong m_unNextTick;
    /// <summary>
    /// Only stored here. Nothing in these classes computes or advances it from NInterval.
    /// </summary>
    public ulong UnNextTick
    {
        get { return m_unNextTick; }
        set { m_unNextTick = value; }
    }

}

/// <summary>
/// 娌℃湁鍙傛暟鐨勫皝瑁呯殑璁℃椂鍣ㄦ暟鎹?
/// </summary>
internal class TimerData : AbsTimerData
{
    private Action m_action;
    public override Delegate Action
    {
        get { return m_action; }
        // The as cast turns a delegate with a different signature into null, and DoAction then
        // throws NullReferenceException.
        set { m_action = value as Action; }
    }

    public override void DoAction()
    {
        m_action();
    }
}

/// <summary>
/// 宸﹁竟涓€涓弬鏁扮殑璁℃椂鍣ㄦ暟鎹?
/// </summary>
/// <typeparam name="T"></typeparam>
internal class TimerData<T> : AbsTimerData
{
    private Action<T> m_action;
    public override Delegate Action
    {
        get { return m_action; }
        // Needs an Action<T>. Arg1 is read when DoAction runs, not when the action is set, so
        // changing Arg1 later changes the call.
        set { m_action = value as Action<T>; }
    }

    // 鍙傛暟1
    private T m_arg1;
    public T Arg1
    {
        get { return m_arg1; }
        set { m_arg1 = value; }
    }

    public override void DoAction()
    {
        m_action(m_arg1);
    }
}

/// <summary>
/// 宸﹁竟涓や釜鍙傛暟鐨勮璁℃椂鍣ㄦ暟鎹?
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="U"></typeparam>
internal class TimerData<T, U> : AbsTimerData
{
    private Action<T, U> m_action;
    public override Delegate Action
    {
        get { return m_action; }
        // Same cast rule: only an Action<T, U> is kept, and anything else stores null.
        set { m_action = value as Action<T, U>; }
    }

    // 鍙傛暟1
    private T m_arg1;
    public T Arg1
    {
        get { return m_arg1; }
        set { m_arg1 = value; }
    }

    // 鍙傛暟2
    private U m_arg2;
    public U Arg2
    {
        get { return m_arg2; }
        set { m_arg2 = value; }
    }

    public override void DoAction()
    {
        m_action(m_arg1, m_arg2);
    }
}

/// <summary>
/// 宸﹁竟涓変釜鍙傛暟鐨勮璁℃椂鍣ㄦ暟鎹?
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="U"></typeparam>
/// <typeparam name="V"></typeparam>
internal class TimerData<T, U, V> : AbsTimerData
{
    private Action<T, U, V> m_action;
    public override Delegate Action
    {
        get { return m_action; }
        // Only an Action<T, U, V> survives the cast, and any other delegate stores null.
        set { m_action = value as Action<T, U, V>; }
    }

    // 鍙傛暟1
    private T m_arg1;
    public T Arg1
    {
        get { return m_arg1; }
        set { m_arg1 = value; }
    }

    // 鍙傛暟2
    private U m_arg2;
    public U Arg2
    {
        get { return m_arg2; }
        set { m_arg2 = value; }
    }

    // 鍙傛暟3
    private V m_arg3;
    public V Arg3
    {
        get { return m_arg3; }
        set { m_arg3 = value; }
    }

    public override void DoAction()
    {
        m_action(m_arg1, m_arg2, m_arg3);
    }
}
