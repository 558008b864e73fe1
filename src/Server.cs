/*
 * Opens a TCP listener on the configured address and port when the component wakes, and closes it
 * when destroyed. Accepting and receiving use SocketAsyncEventArgs; a false return from an async
 * call means it finished synchronously, so the handler is called directly. Each accepted
 * connection gets its own 2 KB receive buffer. Each received chunk triggers two replies built by
 * SendAsyncEventArgs, then another receive.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;

public class Server : MonoBehaviour
{
    public string address;
    public int port;
    Socket _server;
    Socket _acceptSocket;

    void Awake()
    {
        _server = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
        _server.Bind(new IPEndPoint(IPAddress.Parse(address), port));
        // Allows up to 50 pending connections in the backlog.
        _server.Listen(50);

        SocketAsyncEventArgs args = new SocketAsyncEventArgs();
        args.Completed += new System.EventHandler<SocketAsyncEventArgs>(Accept);
        // The same args object is reused for every later accept.
        if (!_server.AcceptAsync(args))
            Accept(_server, args);

    }


    void OnDestroy()
    {
        _server.Close();
    }

    void Accept(object sender, SocketAsyncEventArgs e)
    {
        if (e.SocketError != SocketError.Success)
            return;

        _acceptSocket = e.AcceptSocket;
        SocketAsyncEventArgs args = new SocketAsyncEventArgs();
        byte[] buffer = new byte[1024*2];
        args.SetBuffer(buffer,0,buffer.Length);
        args.Completed += new System.EventHandler<SocketAsyncEventArgs>(Recieve);
        // The accepted socket travels in UserToken, so later receives stay on this connection even
        // after _acceptSocket moves on.
        args.UserToken = e.AcceptSocket;
        if (!e.AcceptSocket.ReceiveAsync(args))
            Recieve(e.AcceptSocket, args);

        //!! 注意 必须置null之后才能继续接受新的连接请求 因为发给已经接入的客户端也是通过-socket- 会导致清空
        e.AcceptSocket = null;
        if (!_server.AcceptAsync(e))
            Accept(_server, e);
    }

    void Recieve(object sender,SocketAsyncEventArgs e)
    {
        // Zero bytes means the peer closed the connection, and no further receive is posted for
        // it.
        if (e.BytesTransferred <= 0)
            return;

        if (e.SocketError != SocketError.Success)
            return;

        SocketAsyncEventArgs args = new SocketAsyncEventArgs();
        Message m = new Message(1,2);
        m.Push(123456).PushEnd(true);
        args.SetBuffer(m.message,0,m.message.Length);
        args.Completed += new System.EventHandler<SocketAsyncEventArgs>(Send);

        // Replies go to _acceptSocket, the most recently accepted connection.
        _acceptSocket.SendAsync(SendAsyncEventArgs(45554));
        _acceptSocket.SendAsync(SendAsyncEventArgs(4555434));

        // Posts the next receive with the same args and buffer, which keeps the loop going until
        // an error or close.
        if (!((Socket)e.UserToken).ReceiveAsync(e))
            Recieve(e.UserToken, e);
    }

    void Send(object sender,SocketAsyncEventArgs e)
    {
        if (e.SocketError != SocketError.Success)
            return;
    }

    SocketAsyncEventArgs SendAsyncEventArgs(int i)
    {
        SocketAsyncEventArgs args = new SocketAsyncEventArgs();
        Message m = new Message(0,0);
        string i2 = "sgs";
        // Each message carries the integer, then the characters of the text, then PushEnd(true).
        m.Push(i).Push(i2.ToCharArray()).PushEnd(true);
        args.SetBuffer(m.message,0,m.message.Length);
        args.Completed += new System.EventHandler<SocketAsyncEventArgs>(Send);
        return args;
    }


}
