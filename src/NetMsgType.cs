/* 网络包类型 (NetPkg) */
public enum NetMsgType
{
	none,
	inner_socket,   //内部触发的Socket消息
	server_client,  //服务器发来的消息
	client_server   //发给服务器的消息
}
