/*
 * Keeps a static table from each GameEventType to one combined delegate, so code can register,
 * unregister and fire handlers by event type. Each event type holds a single signature:
 * AddListener and RemoveListener compare the stored delegate's runtime type with the one passed in
 * and throw when they differ. Removing the last handler deletes the entry. Dispatch invokes the
 * entry only when it casts to the Action shape being dispatched, and otherwise does nothing.
 */
using System;
using System.Collections.Generic;

/* 全局回调委托 */
public static class EventHelper
{
	/// <summary>
	/// Each value is a multicast delegate that combines every handler added for that event type, in
	/// the order they were added.
	/// </summary>
	private static readonly Dictionary<GameEventType, Delegate> messageTable = new Dictionary<GameEventType, Delegate>();

	/// <summary>
	/// 增加监听
	/// </summary>
	/// <param name="type"></param>
	/// <param name="act"></param>
	public static void AddListener(GameEventType type, Action act)
	{
		if (!messageTable.ContainsKey(type))
		{
			// The null placeholder lets the indexer read below succeed. Combining null with act
			// yields act alone, so the first add stores just that handler.
			messageTable.Add(type, null);
		}

		Delegate d = messageTable[type];
		// A combined delegate keeps its Action type, so a mismatch means this event already holds
		// a different parameter list, e.g. Action<int> is stored and Action<string> is being
		// added.
		if ((d != null) && (d.GetType() != act.GetType()))
		{
			throw new Exception(string.Format("添加监听 出现错误 {0}不存在", type));
		}
		// Combining does not remove duplicates: adding the same handler twice makes Dispatch call
		// it twice, and each RemoveListener call removes one copy.
		messageTable[type] = (Action)messageTable[type] + act;
	}

	public static void AddListener<T>(GameEventType type, Action<T> act)
	{
		if (!messageTable.ContainsKey(type))
		{
			messageTable.Add(type, null);
		}
		Delegate d = messageTable[type];
		if ((d != null) && (d.GetType() != act.GetType()))
		{
			throw new Exception(string.Format("添加监听 出现错误 {0}不存在", type));
		}

		// Same steps as the parameterless overload; the cast cannot fail because the type check
		// above has just passed.
		messageTable[type] = (Action<T>)messageTable[type] + act;
	}

	public static void AddListener<T1, T2>(GameEventType type, Action<T1, T2> act)
	{
		if (!messageTable.ContainsKey(type))
		{
			messageTable.Add(type, null);
		}
		Delegate d = messageTable[type];
		if ((d != null) && (d.GetType() != act.GetType()))
		{
			throw new Exception(string.Format("添加监听 出现错误 {0}不存在", type));
		}
		messageTable[type] = (Action<T1, T2>)messageTable[type] + act;
	}

	public static void AddListener<T1, T2, T3>(GameEventType type, Action<T1, T2, T3> act)
	{
		if (!messageTable.ContainsKey(type))
		{
			messageTable.Add(type, null);
		}
		Delegate d = messageTable[type];
		if ((d != null) && (d.GetType() != act.GetType()))
		{
			throw new Exception(string.Format("添加监听 出现错误 {0}不存在", type));
		}
		messageTable[type] = (Action<T1, T2, T3>)messageTable[type] + act;
	}

	public static void AddListener<T1, T2, T3, T4>(GameEventType type, Action<T1, T2, T3, T4> act)
	{
		if (!messageTable.ContainsKey(type))
		{
			messageTable.Add(type, null);
		}
		Delegate d = messageTable[type];
		if ((d != null) && (d.GetType() != act.GetType()))
		{
			throw new Exception(string.Format("添加监听 出现错误 {0}不存在", type));
		}
		messageTable[type] = (Action<T1, T2, T3, T4>)messageTable[type] + act;
	}

	/// <summary>
	/// 移除监听
	/// </summary>
	/// <param name="type"></param>
	/// <param name="listenerBeingRemoved"></param>
	public static void RemoveListener(GameEventType type, Action listenerBeingRemoved)
	{
		if (messageTable.ContainsKey(type))
		{
			Delegate d = messageTable[type];
			if (d == null)
			{
				// An entry can hold null, e.g. after a null handler was added to a new event type;
				// then there is nothing to remove.
				return;
			}

			// Unlike Dispatch, a signature mismatch here is an error rather than a silent skip.
			if ((d.GetType() != listenerBeingRemoved.GetType()))
			{
				throw new Exception(string.Format("移除监听 出现错误 {0}不存在", type));
			}
			// Removing a handler that was never added returns the delegate unchanged, so nothing
			// happens and no error is raised.
			messageTable[type] = (Action)messageTable[type] - listenerBeingRemoved;
			if (messageTable[type] == null)
			{
				// Dropping the emptied key keeps ContainsKey and TryGetValue false for events with
				// no handlers left.
				messageTable.Remove(type);
			}
		}
	}

	/// <summary>
	/// 移除监听
	/// </summary>
	/// <param name="type"></param>
	/// <param name="listenerBeingRemoved"></param>
	public static void RemoveListener<T>(GameEventType type, Action<T> listenerBeingRemoved)
	{
		if (messageTable.ContainsKey(type))
		{
			Delegate d = messageTable[type];
			if (d == null)
			{
				return;
			}
			if ((d.GetType() != listenerBeingRemoved.GetType()))
			{
				throw new Exception(string.Format("移除监听 出现错误 {0}不存在", type));
			}
			messageTable[type] = (Action<T>)messageTable[type] - listenerBeingRemoved;
			if (messageTable[type] == null)
			{
				messageTable.Remove(type);
			}
		}
	}

	/// <summary>
	/// 移除监听
	/// </summary>
	/// <param name="type"></param>
	/// <param name="listenerBeingRemoved"></param>
	public static void RemoveListener<T1, T2>(GameEventType type, Action<T1, T2> listenerBeingRemoved)
	{
		if (messageTable.ContainsKey(type))
		{
			Delegate d = messageTable[type];
			if (d == null)
			{
				return;
			}
			if ((d.GetType() != listenerBeingRemoved.GetType()))
			{
				throw new Exception(string.Format("移除监听 出现错误 {0}不存在", type));
			}
			messageTable[type] = (Action<T1, T2>)messageTable[type] - listenerBeingRemoved;
			if (messageTable[type] == null)
			{
				messageTable.Remove(type);
			}
		}
	}

	/// <summary>
	/// 移除监听
	/// </summary>
	/// <param name="type"></param>
	/// <param name="listenerBeingRemoved"></param>
	public static void RemoveListener<T1, T2, T3>(GameEventType type, Action<T1, T2, T3> listenerBeingRemoved)
	{
		if (messageTable.ContainsKey(type))
		{
			Delegate d = messageTable[type];
			if (d == null)
			{
				return;
			}
			if ((d.GetType() != listenerBeingRemoved.GetType()))
			{
				throw new Exception(string.Format("移除监听 出现错误 {0}不存在", type));
			}
			messageTable[type] = (Action<T1, T2, T3>)messageTable[type] - listenerBeingRemoved;
			if (messageTable[type] == null)
			{
				messageTable.Remove(type);
			}
		}
	}

	/// <summary>
	/// 移除监听
	/// </summary>
	/// <param name="type"></param>
	/// <param name="listenerBeingRemoved"></param>
	public static void RemoveListener<T1, T2, T3, T4>(GameEventType type, Action<T1, T2, T3, T4> listenerBeingRemoved)
	{
		if (messageTable.ContainsKey(type))
		{
			Delegate d = messageTable[type];
			if (d == null)
			{
				return;
			}
			if ((d.GetType() != listenerBeingRemoved.GetType()))
			{
				throw new Exception(string.Format("移除监听 出现错误 {0}不存在", type));
			}
			messageTable[type] = (Action<T1, T2, T3, T4>)messageTable[type] - listenerBeingRemoved;
			if (messageTable[type] == null)
			{
				messageTable.Remove(type);
			}
		}
	}

	/// <summary>
	/// 移除所有监听
	/// </summary>
	/// <param name="type"></param>
	public static void RemoveAllListener(GameEventType type)
	{
		// Clears every handler, whatever its signature, in one step; an unknown event type is
		// ignored.
		if (messageTable.ContainsKey(type))
		{
			messageTable[type] = null;
			messageTable.Remove(type);
		}
	}



	/// <summary>
	/// 触发监听
	/// </summary>
	/// <param name="type"></param>
	public static void Dispatch(GameEventType type)
	{
		Delegate d;
		// A missing key means there are no listeners, so the call has no effect.
		if (messageTable.TryGetValue(type, out d))
		{
			// as yields null when the stored delegate has another shape, so dispatching with the
			// wrong argument types calls nothing.
			Action act = d as Action;
			if (act != null)
			{
				// Handlers run in the order they were added, and an exception from one stops the
				// rest and reaches the caller. Because d was read before the call, listeners added
				// or removed during it take effect from the next dispatch.
				act?.Invoke();
			}
		}
	}

	/// <summary>
	/// 触发监听
	/// </summary>
	/// <param name="type"></param>
	public static void Dispatch<T>(GameEventType type, T param1)

	{
		Delegate d;
		if (messageTable.TryGetValue(type, out d))
		{
			// E.g. with handlers stored as Action<int>, Dispatch<int>(type, 5) calls each one with
			// 5, while Dispatch<long>(type, 5) finds no match and does nothing.
			Action<T> act = d as Action<T>;
			if (act != null)
			{
				act?.Invoke(param1);
			}
		}

	}

	/// <summary>
	/// 触发监听
	/// </summary>
	/// <param name="type"></param>
	public static void Dispatch<T1, T2>(GameEventType type, T1 param1, T2 param2)
	{
		Delegate d;
		if (messageTable.TryGetValue(type, out d))
		{
			Action<T1, T2> act = d as Action<T1, T2>;
			if (act != null)
			{
				act?.Invoke(param1, param2);
			}
		}
	}

	/// <summary>
	/// 触发监听
	/// </summary>
	/// <param name="type"></param>
	public static void Dispatch<T1, T2, T3>(GameEventType type, T1 param1, T2 param2, T3 param3)
	{
		Delegate d;
		if (messageTable.TryGetValue(type, out d))
		{
			Action<T1, T2, T3> act = d as Action<T1, T2, T3>;
			if (act != null)
			{
				act?.Invoke(param1, param2, param3);
			}
		}
	}

	/// <summary>
	/// 触发监听
	/// </summary>
	/// <param name="type"></param>
	public static void Dispatch<T1, T2, T3, T4>(GameEventType type, T1 param1, T2 param2, T3 param3, T4 param4)
	{
		Delegate d;
		if (messageTable.TryGetValue(type, out d))
		{
			Action<T1, T2, T3, T4> act = d as Action<T1, T2, T3, T4>;
			if (act != null)
			{
				act?.Invoke(param1, param2, param3, param4);
			}
		}
	}
}
