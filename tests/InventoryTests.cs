using UnityEngine;
using Xunit;

public class InventoryTests
{
    [Fact]
    public void InventoryFollowsTheItemTable()
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        for (int i = 0; i < 4; i++)
        {
            gm.items.Add(new Item { id = i * 10, name = "Item " + i });
        }
        Inventory inv = new Inventory();
        inv.Initialize();
        PlayerLoop.TearDown();

        Assert.Equal(new[] { 0, 10, 20, 30 }, System.Array.ConvertAll(inv.items, s => s.id));
        Assert.All(inv.items, s => Assert.Equal(0, s.quantity));

        inv.AddItem(20, 5);
        Assert.True(inv.HasItem(20, 5));
        Assert.False(inv.HasItem(20, 6));
        Assert.False(inv.HasItem(99, 1));

        inv.RemoveItem(20, 3);
        Assert.Equal(2, inv.items[2].quantity);
        inv.RemoveItem(20, 10);
        Assert.Equal(0, inv.items[2].quantity);

        inv.SetItem(30, 7);
        Assert.Equal(7, inv.items[3].quantity);
        Assert.True(inv.HasItem(30, 7));
    }
}
