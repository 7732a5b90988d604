using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    // An item id per worn slot, 0 for none; slot 4 holds the wings.
    public int[] clothes = new int[5];
}
