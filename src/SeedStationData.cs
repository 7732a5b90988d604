/*
 * Holds a fixed catalog of item trades, each with two inputs and one output. Each SeedStationTrade
 * stores a display name, plus an item ID and amount for both inputs and for the output.
 * SeedStationData exposes a static list that is built once when the class loads and that any code
 * can read or change.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class SeedStationTrade
{
    public string name;

    public int input1ID;
    public int input1Amount;

    public int input2ID;
    public int input2Amount;

    public int outputID;
    public int outputAmount;

    public SeedStationTrade(string name, int input1ID, int input1Amount, int input2ID, int input2Amount, int outputID, int outputAmount)
    {
        this.name = name;

        this.input1ID = input1ID;
        this.input1Amount = input1Amount;

        this.input2ID = input2ID;
        this.input2Amount = input2Amount;

        this.outputID = outputID;
        this.outputAmount = outputAmount;
    }
}

public static class SeedStationData
{
    /// <summary>
    /// Every entry takes items 560 and 167. For example, Golden Pickaxe costs 500 of 560 and 1 of
    /// 167, and yields one 144.
    /// </summary>
    public static List<SeedStationTrade> trades = new List<SeedStationTrade>
    {
        new SeedStationTrade("Voidstrike Hair", 560, 25, 167, 1, 591, 1),
        new SeedStationTrade("PunkPulse Hair", 560, 25, 167, 5, 592, 1),
        new SeedStationTrade("Frog Hood", 560, 10, 167, 1, 572, 1),
        new SeedStationTrade("Midnight Cape",560, 300, 167,1,585,1),
        new SeedStationTrade("Apple Head", 560, 50, 167, 1, 549, 1),
        new SeedStationTrade("Golden Pickaxe", 560, 500, 167, 1, 144, 1),
        new SeedStationTrade("Hammer Of Midas", 560, 250, 167, 1, 643, 1),
        new SeedStationTrade("Sentinel Wings", 560, 100, 167, 1, 644, 1),
        new SeedStationTrade("Royale Crown", 560, 75, 167, 1, 645, 1)
    };
}
