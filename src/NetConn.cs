/*
 * Runs one TCP client link to a game server and reports its lifecycle as NetSocketState values.
 * ReConnect closes any old socket and calls Connect, which resolves the host, enters link_test and
 * starts an asynchronous connect. The network-thread callback then starts the read loop and sets
 * connect_success. Update, called each frame, turns three conditions into error states: link_test
 * lasting over 10 s, a dropped socket, or 25 s with no received data. Each error handler sets its
 * state, queues an inner package with it into the pool, then calls CloseSocket, which leaves State
 * at closed; the synchronized methods share the instance lock with the callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System;
using System.Threading;
using System.Net;
using System.Runtime.CompilerServices;

/// <summary>
/// Why the last CloseSocket ran: reconnect comes from ReConnect, linkfail and connectfail from the
/// two error handlers, closegame from callers, and Connect resets it to none. Because errors finish
/// in closed, this value is what tells a failed link from a failed session afterwards.
/// </summary>
public enum NetSocketCloseReason
{
	none,
	reconnect,
	linkfail,
	connectfail,
	closegame
}

public class NetConn
{
	/// <summary>
	/// Read and written both by the main thread and by socket callbacks; the synchronized methods
	/// take the instance lock around their changes.
	/// </summary>
	private NetSocketState mState = NetSocketState.none;
	NetSocketCloseReason mCloseReason = NetSocketCloseReason.none;

	private string mIP_Address;
	private int mIP_Port;

	//--连接时间
	private float mTime_Link = 0;
	static float C_SOCKET_LINK_TIME = 10;                /* 1.Socket异步通信_如果10S连接不到服务器那么就报错 */
	/// <summary>
	/// Seconds in connect_success with no bytes received before Update treats the session as timed
	/// out.
	/// </summary>
	static float C_SOCKET_CONNECT_TIMEOUT = 25;          /* 25S */

	/// <summary>
	/// Per-connection byte and package counters for sending and receiving; the idle timer it
	/// declares is static, so it is shared by every instance.
	/// </summary>
	private NetTotalInfo mInfo = new NetTotalInfo();

	public NetPackagePool Pool { get { return pkgPool; } }

	/// <summary>
	/// Holds the send queue that ActionSend drains and the inner state packages each OnSocket_
	/// handler adds.
	/// </summary>
	private NetPackagePool pkgPool = new NetPackagePool();

	/// <summary>
	/// Its rawBuffer is the target of every BeginRead; receiveCallBack moves the bytes read into
	/// the buffer and splits them into packages.
	/// </summary>
	private readonly NetDataBuffer readBuffer = new NetDataBuffer();

	public NetPackagePool GetPool()
	{
		return Pool;
	}

	/* ===============================================================
	 * 服务器连接
	 * ===============================================================
	 */


	#region 配置网络
	public void SetIP(string ip, int port)
	{
		mIP_Address = ip;
		mIP_Port = port;
	}


	private string mServer_ID;
	private string mServer_Name;


	public void SetServerID(string t_server_id, string t_server_name)
	{
		mServer_ID = t_server_id;
		mServer_Name = t_server_name;
	}

	public string GetServerID()
	{
		return mServer_ID;
	}

	#endregion


	#region 配置属性
	TcpClient mSocket = null;

	public string GetIP_Address { get => mIP_Address; }
	public int GetIP_Port { get => mIP_Port; }

	/// <summary>
	/// Set true by every connect-time error (drop, idle timeout, server close, read failure) and
	/// cleared by ReConnect; this class only records it.
	/// </summary>
	bool mFlag_SocketMissServer_ReConnect = false;
	public bool Flag_SocketMissServer_ReConnect
	{
		get => mFlag_SocketMissServer_ReConnect;
		set => mFlag_SocketMissServer_ReConnect = value;
	}



	public NetSocketState State
	{
		get => mState;
		set => mState = value;
	}
	public NetSocketState GetState()
	{
		return State;
	}
	#endregion

	#region 网络状态

	/*整个网络连接中  */
	/// <summary>
	/// 判断网络连接各个阶段
	/// </summary>
	/// <returns></returns>
	public bool CheckState_WaitingLinkingResult()
	{
		// Returns true for every state except none, link_test and closed, which includes
		// connect_success and the error states.
		if (State == NetSocketState.none ||
			State == NetSocketState.link_test ||
			State == NetSocketState.closed)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	/// <summary>
	/// 网络是否可用
	/// </summary>
	/// <returns></returns>
	public bool CheckState_Valid()
	{
		// ActionSend writes only while this is true.
		return (State == NetSocketState. connect_success) ? true : false;

	}
	/// <summary>
	/// 是否既不在连接中也未连接成功
	/// </summary>
	/// <returns></returns>
	public bool CheckState_PlayLogin()
	{
		// True for none, closed and the error states, that is, anything but connected or
		// mid-connect.
		if (State != NetSocketState.connect_success &&
			State != NetSocketState.link_test)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	/// <summary>
	/// 是否处于停顿状态
	/// </summary>
	/// <returns></returns>
	public bool CheckState_Linking()
	{
		if (State == NetSocketState.link_test)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 是否连接游戏服务器出错
	/// </summary>
	/// <returns></returns>
	public bool CheckState_LinkError()
	{
		// Reads the reason rather than the state, so it stays true after the socket closes until
		// Connect or another CloseSocket changes the reason.
		return (mCloseReason == NetSocketCloseReason.linkfail) ? true : false;
	}

	public float GetInfo_LinkingTime()
	{
		return mTime_Link;
	}

	/// <summary>
	/// 是否连接游戏服务器出错
	/// </summary>
	/// <returns></returns>
	public bool CheckState_LinkingBad()
	{
		// The specific link_fail states are held only briefly: OnSocket_LinkError sets one, then
		// CloseSocket replaces it with closed.
		bool t_state_link_fail = (State == NetSocketState.link_fail_timeout ||
			State == NetSocketState.link_fail_common ||
			State == NetSocketState.link_fail_localerror ||
			State == NetSocketState.link_fail_serverError ||
			State == NetSocketState.link_fail_socketClosed ||
			State == NetSocketState.link_fail_hostIsNull ||
			State == NetSocketState.link_fail_portIsValid);


		// Covers the usual end result; for example, a 10 s link timeout ends as closed with reason
		// linkfail, not as link_fail_timeout.
		bool t_state_closed = (State == NetSocketState.closed && mCloseReason == NetSocketCloseReason.linkfail) ? true : false;
		return (t_state_link_fail || t_state_closed);
	}

	/// <summary>
	/// 是否与游戏服务器会话错误
	/// </summary>
	/// <returns></returns>
	public bool CheckState_ConnectBad()
	{
		bool t_state_connect_error = (State == NetSocketState.connect_error_common ||
			State == NetSocketState.connect_error_netMiss ||
			State == NetSocketState.connect_error_serverClosed ||
			State == NetSocketState.connect_error_timeout);

		// Connect errors likewise finish as closed with reason connectfail, so this branch is what
		// usually matches.
		bool t_state_closed = (State == NetSocketState.closed && mCloseReason == NetSocketCloseReason.connectfail) ? true : false;

		return (t_state_connect_error || t_state_closed);
	}

	/// <summary>
	/// 关闭
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void CloseSocket(NetSocketCloseReason t_reason)
	{
		// Recorded even when nothing is closed, so a call on an already closed socket still
		// overwrites the reason.
		mCloseReason = t_reason;

		// Error states pass this test, which is how the error handlers reach closed; none and
		// closed skip the closing work.
		if (State != NetSocketState.closed &&
			State != NetSocketState.none)
		{
            Debug.Log("CloseSocket 执行开始");
			try
			{
				if (mSocket != null)
				{
					mSocket.Close();
					mSocket = null;
				}

			}
			catch (Exception ex)
			{
				Debug.Log("CloseSocket 执行异常 ex=" + ex);
			}
			finally
			{
				// Cleared in finally so a failing Close still drops the reference; pending
				// callbacks then no longer match mSocket and return.
				mSocket = null;
				Debug.Log("CloseSocket 执行异常 finally mSocket = null");
			}

            // Only closegame runs Clear_Send, while the receive buffer is cleared for every reason
            // so old stream bytes are not parsed with the next connection.
            bool t_is_quit_game = (mCloseReason == NetSocketCloseReason.closegame) ? true : false;

			if (t_is_quit_game)
			{
				Clear_Send();
			}
			ClearReceive(t_is_quit_game);

			mTime_Link = 0;
            State = NetSocketState.closed;
			

			Debug.Log("CloseSocket 执行结束");
		}


		// Runs on every call, including when the socket was already closed.
		NetSendPing.Clear();//清楚ping包
	}

	#endregion

	#region Socket启动 关闭更新

	/// <summary>
	/// Timers add Time.deltaTime, so they advance only as often as this is called; at 60 calls per
	/// second the 10 s link limit trips after about 600 calls.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void Update()
	{


		/* 1.Socket异步通信_计时 */
		if (State == NetSocketState.link_test)
		{
			mTime_Link += Time.deltaTime;
			Debug.Log("Socket连接进行中 : " + mTime_Link + " : " + C_SOCKET_LINK_TIME);
			/* 1.Socket异步通信_如果10S连接不到服务器那么就报错 */
			if (mTime_Link > C_SOCKET_LINK_TIME)
			{
                OnSocket_LinkError(NetSocketState.link_fail_timeout, "LinkTimeOut");
			}
		}
		else
		{
			// Any other state resets the count, so each new link_test starts from zero.
			mTime_Link = 0;
		}



		/* 检测网络是否与服务器断开 */
		if (State == NetSocketState.connect_success)
		{
			// Connected reflects the last socket operation, so a drop may show here only after a
			// read or write has failed.
			if (mSocket != null && !mSocket.Connected)
			{
                OnSocket_ConnectError(NetSocketState.connect_error_netMiss, "NetMiss");

				mFlag_SocketMissServer_ReConnect = true;
			}
		}



		/* 持续25S没有收到服务器消息认为服务器游戏服务器断开 */
		if (State == NetSocketState.connect_success)
		{
			// Static, so idle time is shared by all instances; receiveCallBack resets it to 0 on
			// every received chunk.
			NetTotalInfo.mReceiveMsg_WaitingTime += Time.deltaTime;
			//正常Test_Time为25秒没有收到服务器消息 自动重新连接服务器
			float test_time  = C_SOCKET_CONNECT_TIMEOUT;
			
			if (NetTotalInfo.mReceiveMsg_WaitingTime > test_time)
			{
				Debug.Log("检测网络是否有效性[mInfo.mReceive_WaitTime]=" + NetTotalInfo.mReceiveMsg_WaitingTime + "  test_time=" + test_time);

				// Reset before raising the error; since State then leaves connect_success, the
				// else branch keeps it at 0 until the next successful connect.
				NetTotalInfo.mReceiveMsg_WaitingTime = 0;//主动测试网络完成后归零
                OnSocket_ConnectError(NetSocketState.connect_error_timeout, "TimeOut");
				mFlag_SocketMissServer_ReConnect = true;
			}
		}
		else
		{
			NetTotalInfo.mReceiveMsg_WaitingTime = 0;
		}


	

	}


	/// 完全是新的连接
	/// <summary>
	/// 连接GS服务器，调用前请设置IP_Adress IP_Port
	/// </summary>
	/// <returns></returns>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void ReConnect()
	{
		Debug.Log("【网络开始连接】 GameManager_Net.ReConnect()");
		// Closing first leaves State at closed or none, the only states in which Connect does
		// anything.
		CloseSocket(NetSocketCloseReason.reconnect);
		// Cleared before Connect so the link_test inner package that Connect queues is kept.
		Pool.Clear();
		mFlag_SocketMissServer_ReConnect = false;
		Connect();
	}

	/// <summary>
	/// 连接GS服务器，调用前请设置IP_Adress IP_Port
	/// </summary>
	/// <returns></returns>
	void Connect()
	{

		// Calls in any other state are ignored, so an attempt in progress is not restarted.
		if (State == NetSocketState.none || State == NetSocketState.closed)
		{
			try
			{
				mCloseReason = NetSocketCloseReason.none;
				State = NetSocketState.link_test;

				// A new client per attempt; it is passed as the async state so callbacks can tell
				// it from later clients.
				mSocket = new TcpClient(AddressFamily.InterNetwork);
				mSocket.NoDelay = true;


                OnSocket_LinkTest(mIP_Address, mIP_Port);
                
				Debug.Log("Connect() mIP_Address=" + mIP_Address + " ; mIP_Port=" + mIP_Port);

				// Resolves synchronously on the calling thread while ReConnect's lock is held, so
				// a slow lookup blocks here.
				IPAddress[] t_ips = Dns.GetHostAddresses(mIP_Address);
				if (t_ips != null && t_ips.Length > 0)
				{

					for (int i = 0; i < t_ips.Length; i++)
					{

						Debug.Log("IPAddress[" + (i + 1) + "/" + t_ips.Length + "] : " + t_ips[i]);
					}
					// Only the first resolved address is tried; the others are just logged.
					IPAddress ip = t_ips[0];
					Debug.Log("Establishing Connection to " + ip);
					mSocket.BeginConnect(ip, mIP_Port, CallBack_Connect, mSocket);
				}
				else
				{
					Debug.Log("Connect()  Faile = IPAddress is null");
                    // An empty result is handled like any other failure: link_fail_common, then
                    // closed.
                    OnSocket_LinkError(NetSocketState.link_fail_common, "IPAddress is null");
				}


			}
			catch (Exception ex)
			{
				Debug.Log("Connect()  exception = " + ex);
                OnSocket_LinkError(NetSocketState.link_fail_common, ex.ToString());
			}


		}
	}

	// 回调在网络线程：与主线程互斥，已关闭的旧连接的回调不再处理
	[MethodImpl(MethodImplOptions.Synchronized)]
	private void CallBack_Connect(IAsyncResult i_result)
	{
		try
		{
			// A callback from a client that has since been closed or replaced returns without
			// EndConnect or any state change.
			if (i_result.AsyncState != mSocket) return;
			mSocket.EndConnect(i_result);
			// Reading starts while State is still link_test, and any exception from starting it is
			// handled by the catches below as a link failure.
			StartReceive();

			OnSocket_LinkSuccess();

            // State is connect_success at this point.
            EventHelper.Dispatch(GameEventType.ConnectResult,State);

		}
		catch (ObjectDisposedException ex)
		{
			OnSocket_LinkError(NetSocketState.link_fail_socketClosed, ex.ToString());
		}
		catch (SocketException ex)
		{
			// Socket error codes map to specific link_fail states, for example ConnectionRefused
			// to link_fail_serverError; all then end in closed.
			if (ex.SocketErrorCode == SocketError.NetworkUnreachable)
			{
				OnSocket_LinkError(NetSocketState.link_fail_localerror, ex.ToString());
			}
			else if (ex.SocketErrorCode == SocketError.ConnectionRefused)
			{
				OnSocket_LinkError(NetSocketState.link_fail_serverError, ex.ToString());
			}
			else if (ex.SocketErrorCode == SocketError.TimedOut)
			{
                OnSocket_LinkError(NetSocketState.link_fail_timeout, ex.ToString());
			}
			else
			{
				OnSocket_LinkError(NetSocketState.link_fail_common, ex.ToString() + " code:" + ex.SocketErrorCode);
			}
		}
		catch (ArgumentNullException ex)
		{
			OnSocket_LinkError(NetSocketState.link_fail_hostIsNull, ex.ToString());
		}
		catch (ArgumentOutOfRangeException ex)
		{
            OnSocket_LinkError(NetSocketState.link_fail_portIsValid, ex.ToString());
		}
		catch (Exception ex)
		{
			OnSocket_LinkError(NetSocketState.link_fail_socketClosed, ex.ToString());
		}
	}


	#endregion

	#region   接收消息
	void ClearReceive(bool t_is_quit_game)
	{
		// Empties the read buffer whatever the argument.
		readBuffer.Clear();
	}

	void StartReceive()
	{
		ReceiveSyn();
	}

	//------------------------------------------------------------
	private void ReceiveSyn()
	{
		// Does nothing once the socket is gone or disconnected, which ends the read loop.
		if (mSocket != null && mSocket.Connected)
		{
			NetworkStream t_stream = mSocket.GetStream();
			// Reads up to the raw buffer's length; the callback re-arms this after each chunk, so
			// one read is pending at a time.
			t_stream.BeginRead(readBuffer.rawBuffer, 0, readBuffer.rawBuffer.Length, receiveCallBack, mSocket);
		}
	}


	[MethodImpl(MethodImplOptions.Synchronized)]
	private void receiveCallBack(IAsyncResult result)
	{
		try
		{
			// Reads for a closed or replaced client are ignored and the loop is not re-armed.
			if (mSocket != null && mSocket.Connected && result.AsyncState == mSocket)
			{
				NetworkStream t_stream = mSocket.GetStream();
				int data_num = t_stream.EndRead(result);

				// Zero bytes from EndRead means the server closed its side of the stream.
				if (data_num == 0)
				{
					Debug.Log("[网络信息]：服务器关闭:Start_Receive_Syn_CallBack:data_num == 0");
                    OnSocket_ConnectError(NetSocketState.connect_error_serverClosed, "ServerClosed");
                    mFlag_SocketMissServer_ReConnect = true;
				}
				else if (data_num > 0)
				{
					// readNetPkg's return value is counted as the number of packages received from
					// this chunk.
					readBuffer.copyToBuffer(data_num);
					int t_pkg_num = readBuffer.readNetPkg();
					mInfo.mReceiveByteSize += data_num;
					mInfo.mReceivePackageNum += t_pkg_num;
					// Any data counts as activity and restarts the 25 s idle check in Update.
					NetTotalInfo.mReceiveMsg_WaitingTime = 0;

					ReceiveSyn();
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure here, including EndRead on a closed stream, ends the session as
			// connect_error_common.
			Debug.Log("Start_Receive_CallBack 网络出错停止读取:" + ex);
			OnSocket_ConnectError(NetSocketState.connect_error_common, ex.ToString());
			mFlag_SocketMissServer_ReConnect = true;
		}


	}

	#endregion


	/* 1.网络线程_发送 、接收*/
	#region Send即发送


	void Clear_Send()
	{
		Debug.Log("[发送线程调用]关闭网络发送线程：Clear_Send()");
	}



	/// <summary>
	/// Drains the pool's send queue on the calling thread, writing and flushing each package in
	/// turn. Nothing is sent unless the socket is connected and State is connect_success, so
	/// packages queued earlier wait until then. An exception stops the loop and is only logged;
	/// packages still queued remain for the next call.
	/// </summary>
	public void ActionSend()
	{
		try
		{
			if (mSocket != null && mSocket.Connected && CheckState_Valid())
			{
				Queue<NetPkg> send_pkgs = GetPool().mSendQueue;

				while (send_pkgs.Count > 0)
				{
					NetPkg pkg = send_pkgs.Dequeue();
					int length = pkg.GetData().Length;
					NetworkStream t_stream = mSocket.GetStream();
					t_stream.Write(pkg.GetData(), 0, length);
					t_stream.Flush();
					mInfo.mSendByteSize += length;
					mInfo.mSendPackageNum += 1;
				}
			}

		}
		catch (ThreadAbortException ex)
		{
			Debug.Log("关闭网络发送：Action_Send()：Catch ThreadAbortException ex=" + ex);
			if (ex != null)
			{
				Debug.Log(ex.ToString());
			}
		}
		catch (Exception ex)
		{

			Debug.Log("关闭网络发送：Action_Send()：Catch Exception ex=" + ex);
			if (ex != null)
			{
				Debug.Log(ex.ToString());
			}
		}

	}


	#endregion




	#region 处理socket事件
	private void OnSocket_LinkTest(string ip_address, int ip_port)
    {
        Debug.Log("[SOCKET][Trigger]Link [" + mIP_Address + ":" + mIP_Port + "]");
        State = NetSocketState.link_test;
        // Each handler queues an inner package with the state it just set, so the change is
        // reported through the pool as well as through State.
        Pool.AddToInner(NetPkg.CreateInner(State));
    }

	private void OnSocket_LinkAgain()
	{
		Debug.Log("[SOCKET][Trigger]Link Again");
		State = NetSocketState.link_again;
		GetPool().AddToInner(NetPkg.CreateInner(State));
	}

	private void OnSocket_LinkSuccess()
	{
		Debug.Log("[SOCKET][Trigger]Link Success");
		State = NetSocketState.connect_success;
		Pool.AddToInner(NetPkg.CreateInner(State));
    }

	private void OnSocket_LinkError(NetSocketState t_state, string t_info)
    {
        Debug.Log("[SOCKET][Trigger]Link Exception :"+ t_info +"  t_state="+ t_state);
		// Set and queued first; CloseSocket then sees a state other than closed or none, does the
		// closing work and leaves State closed.
		State = t_state;
        Pool.AddToInner(NetPkg.CreateInner(State));

		bool t_is_close_socket = true;
		if (t_is_close_socket)
		{
            Debug.Log("CloseSocket：：GameManager_Net.OnSocket_LinkError()");
            CloseSocket(NetSocketCloseReason.linkfail);
        }

		// Dispatched after the close with the specific failure state, even though State is now
		// closed.
		EventHelper.Dispatch(GameEventType.ConnectResult, t_state);
	}

	private void OnSocket_ConnectError(NetSocketState t_state, string t_info)
    {
        Debug.Log("[SOCKET][Trigger]Connect Exception :" + t_info);
		// Unlike OnSocket_LinkError, no ConnectResult event is dispatched; the connectfail reason
		// is what CheckState_ConnectBad later reads.
		State = t_state;
        Pool.AddToInner(NetPkg.CreateInner(State));

        bool t_is_close_socket = true;
        if (t_is_close_socket)
		{
            Debug.Log("CloseSocket：：GameManager_Net.OnSocket_ConnectError()");
            CloseSocket(NetSocketCloseReason.connectfail);
		}
	}
	#endregion
}
