/// <summary>
/// Pairs an item id with the quantity held.
/// </summary>
[System.Serializable]
public class GameItem
{
    public int id;
    public int quantity;
}
