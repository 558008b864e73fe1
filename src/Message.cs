/*
 * Builds and reads binary frames: bytes 0–3 hold the length, bytes 4–7 the protocol, and the
 * payload starts at byte 8. Outgoing frames collect values with Push and are laid out by PushEnd.
 * Incoming ones are read in order with Pop, after Clear has moved the read position back to 8.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

public class Message {
	public byte[] message;
	
	private int _major;
	public int major
	{
		get
		{
			return _major;
		}
		set
		{
			_major = value;
		}
	}

	private int _minor;
	public int minor
	{
		get
		{
			return _minor;
		}
		set
		{
			_minor = value;
		}
	}

	private int _protocol;

	public int protocol
	{
		get
		{
			// With no frame of at least 8 bytes, the protocol falls back to major + minor, the
			// same sum PushEnd writes into the frame.
			if(message != null && message.Length >= 8) {
				BinaryDigit.GetValue<int>(ref _protocol, message, 4);
			} else {
				_protocol = major + minor;
			}
			
			return _protocol;
		}
		set
		{
			_protocol = value;
			if(message != null && message.Length >= 8) {
				Array.Copy(BinaryDigit.GetBytes(_protocol), 0, message, 4, 4);
			}
		}
	}
	
	public delegate void EventHandler(Message message);

	private List<byte> _messageList = new List<byte>();
	public Message() {
		
	}

	public Message(int length, byte[] buffer) {
		message = new byte[length];
		Array.Copy(BinaryDigit.GetBytes(length), message, 4);
		// The buffer begins at the protocol field, so at most length - 4 bytes are copied in after
		// the length.
		Array.Copy(buffer, 0, message, 4, Math.Min(length - 4, buffer.Length));
	}

	public Message(int major, int minor) {
		this.major = major;
		this.minor = minor;
	}

	public Message Push(object obj) {
		if(obj is string) {
			_messageList.AddRange(System.Text.Encoding.UTF8.GetBytes((string)obj + "\0"));
            // Each pushed string also overwrites ClientSocket's NickName, encoded with
            // Encoding.Default instead of UTF-8.
            Singleton<ClientSocket>.instance.NickName = System.Text.Encoding.Default.GetBytes((string)obj + "\0");  
		} else {
			_messageList.AddRange(BinaryDigit.GetBytes(obj));
		}
		
		return this;
	}

	public Message PushEnd(bool tcp = true) {
		// Nine bytes are added for the 4-byte length, the 4-byte protocol and one trailing counter
		// byte: a 6-byte payload gives a 15-byte frame with the counter at index 14.
		int length = _messageList.Count + 9;
		message = new byte[length];
		Array.Copy(BinaryDigit.GetBytes(length), message, 4);
		Array.Copy(BinaryDigit.GetBytes(major + minor), 0, message, 4, 4);
		Array.Copy(_messageList.ToArray(), 0, message, 8, _messageList.Count);
		// TCP frames carry UserMgr's MsgCount, which is post-incremented once per frame; other
		// frames carry 0.
		message[length - 1] = tcp ? UserMgr.getInstance.MsgCount++ : (byte)0;
		Singleton<LogManager>.instance.DebugLog(major + minor + "send");
		return this;
	}
	
	private int _pop = 8;
	public Message Pop<T>(ref T obj) {
		if(obj is string) {
			// A string runs to the next zero byte, and the read position moves past that
			// terminator.
			int length = Array.IndexOf(message, (byte)0, this._pop) - this._pop;
			obj = (T)System.Convert.ChangeType(System.Text.Encoding.UTF8.GetString(message, this._pop, length), typeof(T));
			this._pop += length + 1;
		} else {
			this._pop += BinaryDigit.GetValue(ref obj, message, this._pop);
		}
		
		return this;
	}

	public Message Clear() {
		_messageList.Clear();
		_pop = 8;
		return this;
	}
}
