/*
 * Describes an item: its id, name, and sprite with its texture index.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
    public int id;
    public string name;
    public int textureID;
    public Sprite texture;
}
