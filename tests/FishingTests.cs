using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class FishingTests
{
    static readonly Vector2 water = new Vector2(Scene.waterTile.x + 0.5f, Scene.waterTile.y + 0.5f);

    static LineRenderer Line
    {
        get { return FishingLineRenderer.instance.GetComponent<LineRenderer>(); }
    }

    static void HoldLures()
    {
        InventoryManager.instance.uiInventory.AddItem(211, 3);
        WorldManager.instance.currentBlockToPlaceID = 211;
        World.Frames(1);
    }

    [Fact]
    public void ClickOnWaterCastsAndMovingEndsIt()
    {
        using (World world = new World())
        {
            HoldLures();
            World.Click(water.x + 0.3f, water.y - 0.2f);

            Assert.True(Line.enabled);
            Assert.Equal(World.Player.transform.position, Line.GetPosition(0));
            Assert.Equal((Vector3)water, Line.GetPosition(1));
            Assert.Equal("FishingLineStart 6.5 2.5", world.Received());
            Assert.Equal("FishingRequest 23 6 2 211", world.Received());

            // The line follows the player; a small step keeps the cast.
            World.Player.transform.position += new Vector3(0.4f, 0f, 0f);
            World.Frames(1);
            Assert.Equal(World.Player.transform.position, Line.GetPosition(0));
            Assert.True(Line.enabled);

            World.Player.transform.position += new Vector3(0.2f, 0f, 0f);
            World.Frames(1);
            Assert.False(Line.enabled);
            Assert.Equal("FishingLineStop", world.Received());
        }
    }

    [Fact]
    public void CastWithNoAnswerIsFreedAfterTenSeconds()
    {
        using (World world = new World())
        {
            HoldLures();
            World.Click(water.x, water.y);
            Assert.Equal("FishingLineStart 6.5 2.5", world.Received());
            world.Received();

            World.Seconds(9.5f);
            World.Click(water.x, water.y);
            Assert.True(world.NothingSent());

            World.Seconds(0.6f);
            World.Click(water.x, water.y);
            Assert.Equal("FishingLineStart 6.5 2.5", world.Received());
        }
    }

    [Fact]
    public void CatchGoesIntoTheInventory()
    {
        using (World world = new World())
        {
            HoldLures();
            World.Click(water.x, water.y);
            world.Received();
            world.Received();

            FishingManager.instance.ReceiveFishingResult(300, 2);
            FishingManager.instance.ReceiveFishingResult(301, 0);
            FishingManager.instance.ReceiveFishingResult(-1, 2);
            Assert.Equal(2, InventoryManager.instance.uiInventory.items[300].quantity);
            Assert.True(InventoryManager.instance.slots[300].gameObject.activeSelf);
            Assert.Equal(0, InventoryManager.instance.uiInventory.items[301].quantity);
            Assert.False(InventoryManager.instance.slots[301].gameObject.activeSelf);

            // The bite shows for half a second before the line goes.
            Assert.True(Line.enabled);
            World.Seconds(0.55f);
            Assert.False(Line.enabled);
            Assert.Equal("FishingLineStop", world.Received());
        }
    }

    [Fact]
    public void NothingCastsWithoutWaterRodLuresOrOverUI()
    {
        using (World world = new World())
        {
            HoldLures();
            EventSystem.current.pointerOverUI = true;
            World.Click(water.x, water.y);
            EventSystem.current.pointerOverUI = false;

            World.Click(water.x + 1f, water.y);

            int[] clothes = World.Player.clothes;
            World.Player.clothes = new int[] { 0, 0, 0, 0, 644 };
            World.Click(water.x, water.y);
            World.Player.clothes = clothes;

            InventoryManager.instance.uiInventory.SetItem(211, 0);
            World.Click(water.x, water.y);

            Assert.False(Line.enabled);
            Assert.True(world.NothingSent());
        }
    }

    [Fact]
    public void ClosingThePanelEndsTheCast()
    {
        using (World world = new World())
        {
            HoldLures();
            World.Click(water.x, water.y);
            FishingManager.instance.fishingPanel.SetActive(true);

            FishingManager.instance.CloseFishingPanel();
            Assert.False(FishingManager.instance.fishingPanel.activeSelf);
            Assert.False(Line.enabled);
        }
    }
}
