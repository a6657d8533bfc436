// Stand-in for the serial-port library object: serial1 (the GPS port) and serial2 (the scope's port).
// Port n talks TCP to the endpoint in the environment variable PNSC_COM<n> ("host:port") when it is
// set, since Mono's System.IO.Ports cannot open a pseudo-terminal; otherwise it opens the real COM<n>
// through System.IO.Ports. A port that fails to open throws. Text travels one byte per character.
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;

namespace Dbasic {
public class Serial {
	public int Port = 1;
	public int BitRate = 9600;
	TcpClient tcp;
	SerialPort com;

	public bool PortOpen {
		get { return tcp != null || com != null; }
		set {
			if (value == PortOpen) return;
			if (!value) { if (tcp != null) tcp.Close(); if (com != null) com.Close(); tcp = null; com = null; return; }
			string endpoint = Environment.GetEnvironmentVariable("PNSC_COM" + Port);
			if (string.IsNullOrEmpty(endpoint)) {
				SerialPort port = new SerialPort("COM" + Port, BitRate);
				port.Open();
				com = port;
			} else {
				TcpClient client = new TcpClient();
				int colon = endpoint.LastIndexOf(':');
				client.Connect(endpoint.Substring(0, colon), int.Parse(endpoint.Substring(colon + 1)));
				tcp = client;
			}
		}
	}

	Stream Stream { get { return tcp != null ? (Stream)tcp.GetStream() : com.BaseStream; } }

	public int InBufferCount { get { return tcp != null ? tcp.Available : com.BytesToRead; } }

	public void Output(string text) {
		byte[] bytes = new byte[text.Length];
		for (int i = 0; i < text.Length; i++) bytes[i] = (byte)text[i];
		Stream.Write(bytes, 0, bytes.Length);
	}

	// What has arrived so far, "" when nothing has.
	public string InputString {
		get {
			byte[] bytes = new byte[InBufferCount];
			int n = bytes.Length > 0 ? Stream.Read(bytes, 0, bytes.Length) : 0;
			char[] text = new char[n];
			for (int i = 0; i < n; i++) text[i] = (char)bytes[i];
			return new string(text);
		}
	}
}
}
