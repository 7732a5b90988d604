/*
 * Holds the one TCP connection to the server. Awake publishes the instance, Start connects to
 * ip:port and wraps the stream in an auto-flushing writer with "\n" line ends, SendData writes one
 * line at a time, and OnDestroy closes the socket. SendData needs Start to have run, since the
 * writer is made there.
 */
using System.IO;
using System.Net.Sockets;
using UnityEngine;

public class Client : MonoBehaviour
{
    public static Client instance;

    public string ip = "127.0.0.1";
    public int port = 7777;
    public int myId = 0;

    private TcpClient socket;
    private StreamWriter writer;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        socket = new TcpClient();
        socket.Connect(ip, port);
        writer = new StreamWriter(socket.GetStream()) { AutoFlush = true, NewLine = "\n" };
    }

    /// <summary>
    /// Sends one line to the server.
    /// </summary>
    public void SendData(string _message)
    {
        writer.WriteLine(_message);
    }

    private void OnDestroy()
    {
        socket?.Close();
    }
}
