/*
 * Keeps the inventory and one child slot object per entry. Start initialises the inventory, then
 * creates the slots and shows each one only while its entry is non-null with a quantity above
 * zero. A change to the inventory is not shown until UpdateInventorySlot is called for that index.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public static InventoryManager instance;

    public Inventory uiInventory = new Inventory();
    public Slot[] slots;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        uiInventory.Initialize();

        // One slot per inventory entry, each shown only while it holds something.
        slots = new Slot[uiInventory.items.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            GameObject slotObject = new GameObject("Slot " + i);
            slotObject.transform.SetParent(transform);
            slots[i] = new Slot { gameObject = slotObject };
            UpdateInventorySlot(i);
        }
    }

    public bool HasItem(int id)
    {
        // Having an item means holding at least one of it.
        return uiInventory.HasItem(id, 1);
    }

    /// <summary>
    /// i must be below the slot count, and Start must have run, or slots is null.
    /// </summary>
    public void UpdateInventorySlot(int i)
    {
        slots[i].item = uiInventory.items[i];
        slots[i].gameObject.SetActive(slots[i].item != null && slots[i].item.quantity > 0);
    }
}
