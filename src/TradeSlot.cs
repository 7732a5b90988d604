/*
 * Pairs a scene GameObject with the GameItem it holds, as plain data.
 */
using UnityEngine;
using UnityEngine.UI;

public class TradeSlot
{
    public GameObject gameObject;
    public GameItem item;
}
