using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    // Every player in the game by id; whoever spawns a player adds it here.
    public static Dictionary<int, PlayerManager> players = new Dictionary<int, PlayerManager>();

    public List<Item> items = new List<Item>(); // An item's index is its id
    public List<Sprite> blockSprites = new List<Sprite>(); // Indexed by Item.textureID
    public GameObject effects; // Parent of every spawned effect

    private void Awake()
    {
        instance = this;
    }
}
