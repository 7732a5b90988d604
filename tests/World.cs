/*
 * Builds the scene wired to a loopback listener and runs one frame so its client connects, then
 * accepts that connection. Static helpers drive frames and find objects, and instance methods
 * inspect what the client sent.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene of example/Scene.cs with a listener of the test's own standing for the server.
/// </summary>
public sealed class World : IDisposable
{
    public const float Frame = 1f / 60f;

    /// <summary>
    /// Port 0 lets the system pick a free port, which is read back from LocalEndpoint after Start.
    /// </summary>
    private TcpListener server = new TcpListener(IPAddress.Loopback, 0);
    private TcpClient connection;
    private StreamReader reader;

    public World()
    {
        server.Start();
        Scene.Build(((IPEndPoint)server.LocalEndpoint).Port);
        Frames(1);
        // Poll waits up to two seconds, given in microseconds, so a client that never connects
        // fails here instead of blocking in Accept.
        Assert.True(server.Server.Poll(2_000_000, SelectMode.SelectRead), "the client did not connect");
        connection = server.AcceptTcpClient();
        connection.ReceiveTimeout = 2000;
        reader = new StreamReader(connection.GetStream());
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame(Frame);
        }
    }

    public static void Seconds(float seconds)
    {
        // Rounds up, so a fraction of a frame still runs one frame; 0.01 seconds gives one frame.
        Frames((int)Math.Ceiling(seconds / Frame));
    }

    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        Input.SetMouseButtonDown(0);
        Frames(1);
    }

    public static PlayerManager Player
    {
        get { return GameManager.players[Client.instance.myId]; }
    }

    public static T Find<T>(string name) where T : Component
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(true), c => c.gameObject.name == name);
    }

    public string Received()
    {
        return reader.ReadLine();
    }

    /// <summary>
    /// True while nothing more has reached the server.
    /// </summary>
    public bool NothingSent()
    {
        // The sleep gives data already in flight time to arrive before Available is checked.
        Thread.Sleep(100);
        return connection.Available == 0;
    }

    public void Dispose()
    {
        // Tears down the player loop before closing the connection and stopping the listener.
        PlayerLoop.TearDown();
        connection.Close();
        server.Stop();
    }
}
