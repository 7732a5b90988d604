/*
 * Plain data holder pairing an item with its scene object and a float time.
 */
using UnityEngine;

public class Slot
{
    public GameItem item;
    public GameObject gameObject;
    public float nextTime;
}
