using UnityEngine;

[System.Serializable]
public class Inventory
{
    public int maxSlots;
    public GameItem[] items;

    public void Initialize()
    {
        // One slot per known item, in the same order as the item database, with every quantity
        // starting at zero.
        items = new GameItem[GameManager.instance.items.Count];

        for (int i = 0; i < GameManager.instance.items.Count; i++)
        {
            GameItem item = new GameItem();
            item.id = GameManager.instance.items[i].id;
            item.quantity = 0;
            items[i] = item;
        }
    }

    /// <summary>
    /// Every slot with a matching id is changed; an unknown id does nothing, and a negative
    /// quantity lowers the count with no floor.
    /// </summary>
    public void AddItem(int _itemID, int _quantity)
    {
        // Loop through the inventory and add the items
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].id == _itemID)
            {
                // Found the item, let's add the quantity
                items[i].quantity += _quantity;
            }
        }
    }

    /// <summary>
    /// Only the first matching slot is reduced, and the count is clamped so it never goes below
    /// zero.
    /// </summary>
    public void RemoveItem(int itemID, int quantity)
    {
        // Find the item being checked
        foreach(GameItem item in items)
        {
            // Is the id the same
            if(item.id == itemID)
            {
                // If so, remove the item
                item.quantity -= quantity;

                // Check if its zero
                if(item.quantity <= 0)
                {
                    // Let's reset the item since it is no longer in the inventory
                    item.quantity = 0;
                }
                break;
            }
        }
    }

    /// <summary>
    /// With an amount of zero or less, any slot with a matching id reports true, even at quantity
    /// zero.
    /// </summary>
    public bool HasItem(int itemID, int amount)
    {
        // Loop through the inventory
        for (int i = 0; i < items.Length; i++)
        {
            if(items[i] != null)
            {
                if (items[i].id == itemID && items[i].quantity >= amount)
                    return true;
            }
        }

        // If we didnt find the item then return false
        return false;
    }

    /// <summary>
    /// Overwrites the count as given, with no clamp, so a negative value is stored as is.
    /// </summary>
    public void SetItem(int _itemID, int _quantity)
    {
        // Loop through the inventory and set the items
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].id == _itemID)
            {
                // Found the item, let's set the quantity
                items[i].quantity = _quantity;
            }
        }
    }
}
