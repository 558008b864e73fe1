/*
 * A Unity singleton client for a length-prefixed TCP protocol, which also drives a "waiting" panel
 * from the requests still pending. A connect call replaces any old socket and, on success, starts
 * a receive loop on socket threads that reassembles each frame and queues it for the game to poll
 * through `message`. Some frames are handled right there: a login handshake (639 answered with
 * 600/40, 641 enabling login) and a background keep-alive (150). Sends go through one shared
 * `SocketAsyncEventArgs` guarded by `canSend`, and before the handshake finishes only the
 * handshake requests pass. Close resets the framing state and the login flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

public class ClientSocket : Singleton<ClientSocket> {
	/// <summary>
	/// Framing phase: Length collects the 4-byte prefix, Message collects the rest of the frame
	/// whose total size that prefix gave.
	/// </summary>
	private enum RecieveType {
		Length,
		Message
	};

	private float lastSendTime;
	private List<int> msgGroup = new List<int>();

	public string debug;
    public string log;
    public string protocol;
    public byte[] NickName;  
	
    public bool still = false;
    /// <summary>
    /// When true, a 150 frame received outside State.StateGame is answered with 150/1 at once and
    /// never reaches the queue.
    /// </summary>
    public bool background = false;
    
	/// <summary>
	/// The `waiting` value seen by the last SwitchWaiting call, used to detect its transitions.
	/// </summary>
	private bool _waiting = false;
	private bool _waitingState = false;
	/// <summary>
	/// Whether the panel was already visible when waiting began, so ending the wait hides only a
	/// panel that waiting itself showed.
	/// </summary>
	private bool _waitingLastState = false;
	private bool _waitingClose = false;
    /// <summary>
    /// Set only by a 641 reply with result 0; until then SendMessage passes nothing but 600/38 and
    /// 600/40.
    /// </summary>
    private bool canLogin = false; 
    public  bool preparing = false;
    /// <summary>
    /// Whether the waiting panel counts as shown: false while waiting is off or closed, otherwise
    /// the panel's last recorded visibility or a live pending request.
    /// </summary>
    public bool waitingState
    {
        get
        {
            // Entering the preload scene lifts a waitingClose set earlier.
            if (Application.loadedLevelName == Singleton<Config>.instance.statePreload)
            {
                waitingClose = false;
            }
            if (!Singleton<GlobalManager>.instance.waitingOpen || waitingClose)
            {
                return false;
            }
            // A lost connection drops every pending request, so the panel cannot stay up waiting
            // for replies that will never come.
            if (!IsConnected())
            {
                requestList.Clear();
                responseList.Clear();
                _waiting = _waitingState = _waitingLastState = false;
            }
			// In the preload scene the recorded panel state follows the live pending state, since
			// SwitchWaiting may not be updating it there.
			if (Application.loadedLevelName == Singleton<Config>.instance.statePreload)
			{
				_waitingState = waiting;
			}
            return _waitingState || waiting;
		}
	}

    /// <summary>
    /// True while a send is being prepared or a request or response is pending, unless the
    /// HideSceneLoad object is active in the hierarchy.
    /// </summary>
    private bool waiting
    {
        get
        { 
            if (!IsConnected())
            {
                requestList.Clear();
                responseList.Clear();
                _waiting = _waitingState = _waitingLastState = false;
            }   
			return (preparing || requestList.Count > 0 || responseList.Count > 0) && (!HideSceneLoad.instance || !HideSceneLoad.instance.gameObject.activeInHierarchy);
		}
	}

	public bool waitingClose
	{
		get {
			return _waitingClose;
		}
		// Switching it on also drops all pending requests and resets the transition flags;
		// switching it off only clears the flag.
		set {
			if (_waitingClose != value)
			{
				if(value)
				{
					requestList.Clear();
					responseList.Clear();
					_waiting = _waitingState = _waitingLastState = false;
				}

				_waitingClose = value;
			}
		}
	}

	/// <summary>
	/// Updates the panel from the pending state each time it is called and records the result in
	/// _waitingState.
	/// </summary>
	public void SwitchWaiting(GameObject panelWaiting)
	{
		if(!panelWaiting)
		{
			return;
		}
		
		if (!Singleton<GlobalManager>.instance.waitingOpen || waitingClose)
		{
			return;
		}

		// A scene-load cover takes precedence: the panel is hidden and its earlier visibility
		// forgotten.
		if(HideSceneLoad.instance && HideSceneLoad.instance.gameObject.activeInHierarchy)
		{
			if (panelWaiting.activeInHierarchy)
			{
				_waitingLastState = false;

				panelWaiting.SetActive(false);
			}
		}
		else if(_waiting != waiting)
		{
			if(waiting)
			{
				// Remember whether the panel was up before this wait, e.g. shown by other code.
				_waitingLastState = panelWaiting.activeInHierarchy;

				panelWaiting.SetActive(waiting);
			}
			else if(!_waitingLastState)
			{
				// This always passes false here: the panel is hidden only when it was not visible
				// before the wait began.
				panelWaiting.SetActive(_waitingLastState);
			}

			_waiting = waiting;
		}
		else if(waiting)
		{
			// Still waiting: the remembered state is refreshed only while it is true, so it can go
			// from true to false but never from false to true.
			if (_waitingLastState)
			{
				_waitingLastState = panelWaiting.activeInHierarchy;
			}

			panelWaiting.SetActive(waiting);
		}

		_waitingState = panelWaiting.activeInHierarchy;
	}


	/// <summary>
	/// True when no send is outstanding; SendMessage claims it under a lock and SendCompleted gives
	/// it back whether or not the send succeeded.
	/// </summary>
	private bool canSend = true;

	/// <summary>
	/// Protocols sent and still counted as pending; any entry keeps `waiting` true.
	/// </summary>
	public List<int> requestList = new List<int>();
	public List<int> responseList = new List<int>();

	private Socket _socket;
	
	private SocketAsyncEventArgs _sendAsyncEventArgs;
	/// <summary>
	/// A single argument object serves every send, so only one send may be in flight at a time,
	/// which canSend enforces.
	/// </summary>
	private SocketAsyncEventArgs sendAsyncEventArgs
	{
		get
		{
			if (_sendAsyncEventArgs == null)
			{
				_sendAsyncEventArgs = new SocketAsyncEventArgs();
				_sendAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(SendCompleted);
			}
			
			return _sendAsyncEventArgs;
		}
	}
	
	private SocketAsyncEventArgs _recieveAsyncEventArgs;
	private SocketAsyncEventArgs recieveAsyncEventArgs
	{
		get
		{
			if (_recieveAsyncEventArgs == null)
			{
				_recieveAsyncEventArgs = new SocketAsyncEventArgs();
				_recieveAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(RecieveCompleted);
			}
			
			return _recieveAsyncEventArgs;
		}
	}
	
	/// <summary>
	/// Upper bound on one receive call; larger frames arrive over several calls.
	/// </summary>
	private const int ReceiveChunkSize = 8192;

	/// <summary>
	/// Holds the bytes of the current phase only; a fresh array is made whenever a phase starts, so
	/// an array handed to a Message is never written again here.
	/// </summary>
	private byte[] msgBuffer;
	/// <summary>
	/// Bytes gathered so far in the current phase, not across the whole frame.
	/// </summary>
	private int bytesTransferred = 0;
	
	/// <summary>
	/// Kept for the parameterless ConnectAsyncUntilSuccess.
	/// </summary>
	private string _address;
	private int _port;
	
	private RecieveType _recieveType = RecieveType.Length;
	/// <summary>
	/// Total frame size taken from the prefix, including the 4 prefix bytes; a prefix of 20 means
	/// 16 more bytes.
	/// </summary>
	private int _messageLength;

    private Queue<Message> _messageQueue = new Queue<Message>();
	public Message message
	{
		get
		{
			// The socket's thread fills the queue while the game's empties it.
			lock (_messageQueue)
			{
				return _messageQueue.Count == 0 ? null : _messageQueue.Dequeue();
			}
		}
	}
	
	/// <summary>
	/// Returns true when the connect is pending and ConnectCompleted will run later on a socket
	/// thread.
	/// </summary>
	public bool ConnectAsync(string address, int port) {
		this.debug = "Start Connect";

		this.canSend = true;

		// A new stream starts with a length prefix; Close, called next, also zeroes
		// bytesTransferred.
		this._recieveType = RecieveType.Length;
		
		this.Close();
		
		// Each socket gets its own receive arguments; a pool thread may close _socket meanwhile.
		Socket socket = _socket = new Socket(URLConvert.GetAddressFamily(string.Empty), SocketType.Stream, ProtocolType.Tcp);
		_recieveAsyncEventArgs = null;
		
		SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
		// IPAddress.Parse throws FormatException unless the converted address is a literal IP, and
		// the exception reaches the caller.
		socketAsyncEventArgs.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(URLConvert.GetURLByIPType(address)), port);
		socketAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(ConnectCompleted);
		
		// False means it completed at once and Completed is not raised.
		bool pending = socket.ConnectAsync(socketAsyncEventArgs);
		if (!pending) ConnectCompleted(socket, socketAsyncEventArgs);
		return pending;
	}

	/// <summary>
	/// Reconnects to the address and port saved by the last call of the two-argument overload.
	/// </summary>
	public bool ConnectAsyncUntilSuccess()
	{
        return ConnectAsyncUntilSuccess(_address, _port);
	}
    public bool ConnectAsyncUntilSuccess(string address, int port)
    {
        
        this._address = address;
        this._port = port;
		this.debug = "Start Connect";

		this.canSend = true;
		
		this._recieveType = RecieveType.Length;
		
		this.Close();
		
		Socket socket = _socket = new Socket(URLConvert.GetAddressFamily(string.Empty), SocketType.Stream, ProtocolType.Tcp);
		_recieveAsyncEventArgs = null;
		
		SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
		socketAsyncEventArgs.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(URLConvert.GetURLByIPType(address)), port);
		socketAsyncEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(ConnectCompletedUntilSuccess);
        Singleton<LoginLog>.instance.AppendLog("ServerIP:" + address);
		bool pending = socket.ConnectAsync(socketAsyncEventArgs);
		if (!pending) ConnectCompletedUntilSuccess(socket, socketAsyncEventArgs);
		return pending;
    }
	
	/// <summary>
	/// Runs on a socket thread, or inline when the connect finished at once.
	/// </summary>
	private void ConnectCompleted(object sender, SocketAsyncEventArgs e) {
		// A socket replaced by a newer connection before it connected is only closed.
		if (sender != _socket) {
			((Socket)sender).Close();
			return;
		}

		try {
			this.debug = e.SocketError.ToString();

			if (e.SocketError != SocketError.Success) {
				Singleton<LogManager>.instance.DebugLogError(e.SocketError);
				
				this.Close();
				
				return;
			}
			
			// Starts the first receive; a receive that finishes at once is handled in the loop
			// right away.
			if (!RecieveMessage()) RecieveCompleted(sender, recieveAsyncEventArgs);
		}
		catch(Exception exception) {
			this.Close();
			
			Singleton<LogManager>.instance.DebugLogException(exception);
		}
	}

    /// <summary>
    /// Decodes the base64 string in a 639 frame, decrypts it, and returns the text as 600/40. It
    /// runs inside Recieved's try, so a bad base64 string closes the connection.
    /// </summary>
    public void onAuthAck(Message msg)
    {
        msg.Clear();

        DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        string authString = string.Empty;

        msg.Pop(ref authString);

        byte[] b = System.Convert.FromBase64String(authString);

        string pass = Decrypt(b, des);

        SendMessage(600, 40, new object[] { pass });

        Singleton<LogManager>.instance.DebugLog(" enData sent");

    }

    /// <summary>
    /// A result of 0 opens normal sending; any other result closes the connection, which also
    /// clears canLogin.
    /// </summary>
    public void onAuthConfigAck(Message msg)
    {
        int nRet = 0;

        msg.Pop(ref nRet);

        if (nRet == 0)
        {
            canLogin = true;
        }
        else
        {
            Close();

            Singleton<LogManager>.instance.DebugLogError(" onAuthConfigAck fail nRet=" + nRet);
        }
    }

    /// <summary>
    /// Reads only up to the first line break of the plaintext; StreamReader.ReadLine gives null if
    /// the plaintext is empty.
    /// </summary>
    public string Decrypt(byte[] cypherText, System.Security.Cryptography.SymmetricAlgorithm key)
    {
        byte[] iv = System.Text.Encoding.UTF8.GetBytes("DES_KEY_");
        byte[] keys = System.Text.Encoding.UTF8.GetBytes("DES_KEY_");
        var cypherStream = new System.IO.MemoryStream(cypherText);
        var cryptoStream = new System.Security.Cryptography.CryptoStream
          (cypherStream, key.CreateDecryptor(iv, keys),
           System.Security.Cryptography.CryptoStreamMode.Read);
        var plainReader = new System.IO.StreamReader(cryptoStream);
        var result = plainReader.ReadLine();
        plainReader.Close();
        cryptoStream.Close();
        cypherStream.Close();
        return result; // here we have got the plain text 
    }

	private void ConnectCompletedUntilSuccess(object sender, SocketAsyncEventArgs e) {
		if (sender != _socket) {
			((Socket)sender).Close();
			return;
		}
		try {
			this.debug = e.SocketError.ToString();
			
			if (e.SocketError != SocketError.Success) {
				Singleton<LogManager>.instance.DebugLogError(e.SocketError);
				
				this.Close();

                // Tells the login screen, when it is the current state, that the server cannot be
                // reached.
                if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateLogin)
                { 
                    StateLogin.serverClose(); 
                }
                Singleton<LoginLog>.instance.AppendLog("Login Server Failed!");

				return;
			}
			
			if (!RecieveMessage()) RecieveCompleted(sender, recieveAsyncEventArgs);
            // Raised after the first receive was started; a receive that finished at once has
            // already been handled on this thread by then.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCKET_CONNECT_SUCESS);
            Singleton<LoginLog>.instance.AppendLog("Login Server Success!");
		}
		catch(Exception exception) {
			this.Close();
			
			Singleton<LogManager>.instance.DebugLogException(exception);
		}
	}
	
	/// <summary>
	/// Releases canSend on every outcome, so a failed send does not block later sends.
	/// </summary>
	private void SendCompleted(object sender, SocketAsyncEventArgs e) {
		Singleton<LogManager>.instance.DebugLog(DateTime.Now + "send");

		if (e.SocketError != SocketError.Success) {
			Singleton<LogManager>.instance.DebugLogError(e.SocketError);
			
			this.canSend = true;
			return;
		}
		
		this.canSend = true;
	}
		
	/// <summary>
	/// Handles completed receives in a loop: a receive that completes at once is handled here in
	/// turn rather than by recursion, so a burst of messages cannot overflow the stack.
	/// </summary>
	private void RecieveCompleted(object sender, SocketAsyncEventArgs e) {
		// Stops on a closed or failed connection, on a socket replaced by a newer one, or once a
		// receive is pending again.
		while (Recieved(sender, e) && sender == _socket && !RecieveMessage()) {
		}
	}

	/// <summary>
	/// Takes in one completed receive; false when the connection ended or failed.
	/// </summary>
	private bool Recieved(object sender, SocketAsyncEventArgs e) {
		try {
			// Zero bytes with success means the peer closed the connection in an orderly way.
			if (e.SocketError != SocketError.Success || e.BytesTransferred == 0) {
                if (e.BytesTransferred == 0)
                {
                     ModelLocator.getInstance.DebugString = "end";
                }
				Singleton<LogManager>.instance.DebugLogError(e.SocketError);
				
				// A socket closed for a new connection ends its receive here: only the current one closes.
				if (sender == _socket) this.Close();

                Singleton<LogManager>.instance.DebugLog("disconnected");

				return false;
			}
			
			// Receives can return fewer bytes than asked for, so each chunk is appended to what
			// the phase has gathered so far.
			EnsureMessageBuffer(this.bytesTransferred + e.BytesTransferred);
			Array.Copy(e.Buffer, 0, msgBuffer, this.bytesTransferred, e.BytesTransferred);
			this.bytesTransferred += e.BytesTransferred;


			if(this._recieveType == RecieveType.Length) {
				// Length receives never ask for more than the remaining prefix bytes, so this is
				// reached exactly once the prefix is complete.
				if(this.bytesTransferred == 4) {
					this._messageLength = (int)BinaryDigit.GetValue<int>(msgBuffer, 0);				
					// A prefix below 4 cannot even cover itself, so the stream is treated as
					// broken and closed.
					if (this._messageLength < 4)
					{
						Singleton<LogManager>.instance.DebugLogError("Error Length:" + this._messageLength);

						this._recieveType = RecieveType.Length;
						this.bytesTransferred = 0;
						this.Close();

						return false;
					}
					this._recieveType = RecieveType.Message;
					this.bytesTransferred = 0;
				}
			}
			else {
                // Complete when the body bytes plus the 4-byte prefix reach the announced length.
                if (this._messageLength == this.bytesTransferred + 4)
                {
					int mid = 0;
					BinaryDigit.GetValue<int>(ref mid, msgBuffer, 0);
					Singleton<LogManager>.instance.DebugLog(mid + "recieve");
					Singleton<LogManager>.instance.DebugLog(DateTime.Now + "Recieve");
					Message msg = new Message(_messageLength, msgBuffer);

					if(background && msg.protocol == 150 && Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateGame)
					{
						SendMessage(150, 1);
					}
                    else if (msg.protocol == 639)
                    {
                        onAuthAck(msg);
                    }
                    else if (msg.protocol == 641)
                    {
                        onAuthConfigAck(msg);
                    }
                    else
                    {
                        // Queued under the lock because the game thread dequeues through
                        // `message`.
                        lock (_messageQueue) _messageQueue.Enqueue(new Message(_messageLength, msgBuffer));
                    }
					// Back to reading the next prefix; RecieveMessage sees bytesTransferred 0 and
					// allocates a new buffer.
					this._recieveType = RecieveType.Length;
					this.bytesTransferred = 0;
				}
			}
			
			return true;
		}
		catch(Exception exception) {
			this.Close();
			
			Singleton<LogManager>.instance.DebugLogException(exception);

            ModelLocator.getInstance.DebugString = "end2";
			return false;
		}
	}

	/// <summary>
	/// Starts the next receive; false when it completed at once, for the caller to handle.
	/// </summary>
	private bool RecieveMessage() {
		// A local copy, because Close on another thread can null _socket meanwhile.
		Socket socket = _socket;
		if(socket == null || !socket.Connected) {
			return true;
		}

		// A negative length is logged and replaced with 1024 so the sizes below stay positive.
		if (this._messageLength < 0)
		{
			Singleton<LogManager>.instance.DebugLogError("Error Length:" + this._messageLength);
			this._messageLength = 1024;
		}

		// Bytes the current phase needs in all: 4 for a prefix, otherwise the body size.
		int receiveLength = (this._recieveType == RecieveType.Length) ? 4 : this._messageLength - 4;
		if(this.bytesTransferred == 0) {
			msgBuffer = new byte[Math.Min(receiveLength, ReceiveChunkSize)];

		}

		// Asks only for what is still missing in this phase, capped at one chunk, so a receive
		// never takes bytes from the next frame.
		byte[] buffer = new byte[Math.Min(receiveLength - this.bytesTransferred, ReceiveChunkSize)];



		recieveAsyncEventArgs.SetBuffer(buffer, 0, buffer.Length);

		// False means the receive completed at once and no Completed event will be raised for it.
		return socket.ReceiveAsync(recieveAsyncEventArgs);
	}

	/// <summary>
	/// Grows msgBuffer by doubling, capped at the phase total but never below what is required. For
	/// a 20000-byte body: 8192, then 16384 at 16384 bytes, then 20000 once the last 3616 bytes
	/// arrive.
	/// </summary>
	private void EnsureMessageBuffer(int required) {
		if (msgBuffer.Length >= required) {
			return;
		}
		int total = (this._recieveType == RecieveType.Length) ? 4 : this._messageLength - 4;
		int size = (int)Math.Min((long)msgBuffer.Length * 2, (long)total);
		Array.Resize(ref msgBuffer, Math.Max(size, required));
	}

	/// <summary>
	/// Blocks until no other send is in flight, records the protocol as pending when it is one that
	/// shows the waiting panel, then sends asynchronously.
	/// </summary>
	public void SendMessage(Message message) {

		if(_socket.Connected) {
			// The socket's thread (the handshake's 640) and the game's both send: one at a time.
			lock (sendAsyncEventArgs) {
				// Spins under the lock, so a second sender waits on the lock while the first one
				// sleeps here.
				while(!this.canSend) {
					System.Threading.Thread.Sleep(1);;
				}
				
				this.canSend = false;
			}

			message.PushEnd();

			SingletonBehaviour<GameMainControl>.instance.AddWaiting(message.protocol);

			// Protocols that must not raise the waiting panel: major 12000 and the listed
			// protocols never enter requestList.
			if (
				!waitingClose &&
				Singleton<GlobalManager>.instance.waitingOpen && 
				message.major != 12000 && 
				message.protocol != 151 && 
				message.protocol != 617 && message.protocol != 714 && message.protocol != 1007 && message.protocol != 5548 &&
				message.protocol != 782 && message.protocol != 1018 && message.protocol != 792 && message.protocol != 3010 &&
				message.protocol != 826 && message.protocol != 737 && message.protocol != 1012 && message.protocol != 14000 &&
				message.protocol != 14002 && message.protocol != 17000 && message.protocol != 843 && message.protocol != 17812 &&
				message.protocol != 17806 && message.protocol != 17800 && message.protocol != 17810 && message.protocol != 17808 &&
				message.protocol != 17802 && message.protocol != 17804 && message.protocol != 632 && message.protocol != 1053)
			{
                bool isIgnore = false;
                if (Singleton<GlobalManager>.instance.ignoreMessage != null && Singleton<GlobalManager>.instance.ignoreMessage.Count > 0)
                {
                    foreach(int ignoreP in Singleton<GlobalManager>.instance.ignoreMessage)
                    {
                        if (message.protocol == ignoreP)
                        {
                            isIgnore = true;
                            break;
                        }
                    }
                }
                if (!isIgnore)
                {
                    requestList.Add(message.protocol);
                }
			}
			// Any preparing flag ends once a message actually goes out.
			preparing = false;
			sendAsyncEventArgs.SetBuffer(message.message, 0, message.message.Length);
			// A send that completes at once raises no Completed event, so the handler is called
			// here directly.
			if (!_socket.SendAsync(sendAsyncEventArgs)) SendCompleted(_socket, sendAsyncEventArgs);
		}
	}

    protected bool SendMessageFake(int major, int minor, params object[] objects)
    {
        Message message = new Message();
        int protocol = major + minor;
        return false;
    }

	/// <summary>
	/// Builds a message from the values and sends it, holding back requests until the handshake
	/// allows them.
	/// </summary>
	public void SendMessage(int major, int minor, params object[] objects) {
		if(_socket == null || !_socket.Connected) {
			return;
		}

        bool send = canLogin;
        if (!canLogin)
        {
            // Before login only the handshake requests 600/38 and 600/40 may go out.
            send = major == 600 && (minor == 38 || minor == 40);
        }

		if(!send)
		{
			if(major == 600)
			{
				// 600/0 and 600/2 start the handshake with 600/38 and are sent again once canLogin
				// is set; any other request made before login is dropped.
				if (minor == 2 || minor == 0)
				{
					this.SendMessage(600, 38, 1);
					SingletonBehaviour<GameMainControl>.instance.StartCoroutine(DelayLoginOrRegisterReq(major, minor, objects));
				}
			}
		}
		else
		{
            if (!SendMessageFake(major, minor, objects))
            {
                Message message = new Message(major, minor);

                foreach (object obj in objects)
                {
                    message.Push(obj);
                }
                SendMessage(message);
            }
		}
	}

	/// <summary>
	/// Polls once per frame on GameMainControl; it waits with no time limit if the handshake never
	/// succeeds.
	/// </summary>
	private IEnumerator DelayLoginOrRegisterReq(int major, int minor, params object[] objects)
	{
		while(!canLogin)
		{
			yield return 1;
		}
		
		SendMessage(major, minor, objects);
	}

	private void CheckMessages(int msg)
	{
		float curTime = (float)(DateTime.UtcNow.Ticks / 10000000.0 % 100000.0);
		if(curTime - lastSendTime > 1.0)
		{
			if(msgGroup.Count >= 10)
			{
				var log = "\t";
				for (int i = 0;i < msgGroup.Count;i++)
				{   
					log += msgGroup[i]+",";
				}
				Singleton<LoginLog>.instance.AppendLog(log);
			}
			lastSendTime = curTime;
			msgGroup.Clear();
		}
		msgGroup.Add(msg);
	}

	/// <summary>
	/// Shuts down and closes the current socket and clears _socket. It resets canLogin only when
	/// the socket was still connected, and the partial-frame count in every case.
	/// </summary>
	public void Close() {
		// A local copy: another thread may close and null _socket meanwhile.
		Socket socket = _socket;
		if(socket != null && socket.Connected) {
			try {
				socket.Shutdown(SocketShutdown.Both);
			}
			catch(Exception exception) {
				Singleton<LogManager>.instance.DebugLogException(exception);
			}finally{
				socket.Close();
				// Clears _socket only if it still holds this socket, so a socket set up meanwhile
				// by a new connect is kept.
				System.Threading.Interlocked.CompareExchange(ref _socket, null, socket);
			}

			canLogin = false;
		}
		// Also after a receive error left the socket unconnected: the next stream is framed afresh.
		bytesTransferred = 0;
	}

	public bool IsConnected()
	{
		if (_socket != null && _socket.Connected)
		{
			return true;
		}
		return false;
	}
}
