/*
 * Formats game messages and hands each one to Client.instance as a single line, so Client must be
 * started before any of them is called.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each message is one text line: its name, then its values, separated by spaces.
/// </summary>
public static class ClientSend
{
    private static void Send(string _name, params object[] _values)
    {
        string line = _name;
        foreach (object value in _values)
        {
            // Invariant culture keeps the decimal point a ".", so FishingLineStart at (6.5, 2.5)
            // sends "FishingLineStart 6.5 2.5" in any locale; a string value goes in as is, spaces
            // included.
            line += " " + System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        Client.instance.SendData(line);
    }

    public static void SendChatMessage(string _message)
    {
        Send("chat", _message);
    }

    public static void FishingLineStart(Vector2 _target)
    {
        Send("FishingLineStart", _target.x, _target.y);
    }

    public static void FishingLineStop()
    {
        Send("FishingLineStop");
    }

    public static void SendFishingRequest(int _blockID, int _tileX, int _tileY, int _lureID)
    {
        Send("FishingRequest", _blockID, _tileX, _tileY, _lureID);
    }
}
