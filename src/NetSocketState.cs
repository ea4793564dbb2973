/* Socket连接状态 (NetConn) */
public enum NetSocketState
{
	/// <summary>
	/// Values are implicit and follow declaration order, so the regions carry no numeric meaning
	/// and inserting a member renumbers every member after it.
	/// </summary>
	none,

	#region 连接中
	link_test,
	link_again,
	#endregion

	#region 连接失败
	link_fail_timeout,
	link_fail_common,
	link_fail_localerror,
	link_fail_serverError,
	link_fail_socketClosed,
	link_fail_hostIsNull,
	link_fail_portIsValid,
	#endregion

	connect_success,

	#region 会话出错
	connect_error_common,
	connect_error_netMiss,
	connect_error_serverClosed,
	connect_error_timeout,
	#endregion

	closed
}
