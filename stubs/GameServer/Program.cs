// A stand-in for the game's server: it listens on 127.0.0.1, takes any number of clients and
// prints every line a client sends with that client's number. It answers nothing.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

int port = args.Length > 0 ? int.Parse(args[0]) : 7777; // Client's port
TcpListener listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"Game server stand-in listening on 127.0.0.1:{port}");

for (int number = 1; ; number++)
{
    TcpClient client = listener.AcceptTcpClient();
    int id = number;
    Console.WriteLine($"client {id} connected");
    new Thread(() =>
    {
        using StreamReader reader = new StreamReader(client.GetStream());
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            Console.WriteLine($"client {id}: {line}");
        }
        Console.WriteLine($"client {id} left");
    }).Start();
}
