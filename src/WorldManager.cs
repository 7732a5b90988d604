using UnityEngine;

public class WorldManager : MonoBehaviour
{
    public static WorldManager instance;

    public struct Block
    {
        public int id; // 23 is water
    }

    public int worldWidth = 100;
    public int worldHeight = 100;

    // Grids indexed [x, y]; layer 0 is the one fishing reads.
    public Block[][,] worldLayers;

    public int currentBlockToPlaceID; // The item the player holds

    private void Awake()
    {
        instance = this;
        worldLayers = new Block[][,] { new Block[worldWidth, worldHeight] };
    }
}
