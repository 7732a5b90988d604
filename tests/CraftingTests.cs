using UnityEngine;
using Xunit;

public class CraftingTests
{
    [Fact]
    public void CraftSendsBothItemsAndEmptiesTheSlots()
    {
        using (World world = new World())
        {
            CraftingManager crafting = CraftingManager.instance;
            crafting.ToggleCraftingUI();
            crafting.TryAddItemToSlot(7);
            crafting.craftButton.onClick.Invoke();
            Assert.Equal("Please place two items.", crafting.resultText.text);
            Assert.True(world.NothingSent());

            crafting.TryAddItemToSlot(12);
            Assert.Same(GameManager.instance.blockSprites[7], crafting.slot1Image.sprite);
            Assert.Same(GameManager.instance.blockSprites[12], crafting.slot2Image.sprite);
            Assert.True(crafting.slot1Image.enabled && crafting.slot2Image.enabled);

            crafting.craftButton.onClick.Invoke();
            Assert.Equal("chat /craft Item 7+Item 12", world.Received());
            Assert.Equal("Trying to craft Item 7 + Item 12...", crafting.resultText.text);
            Assert.Null(crafting.slot1Image.sprite);
            Assert.False(crafting.slot1Image.enabled || crafting.slot2Image.enabled);
        }
    }

    [Fact]
    public void BadItemsStayOutOfTheSlots()
    {
        using (World world = new World())
        {
            CraftingManager crafting = CraftingManager.instance;
            GameManager.instance.blockSprites[30] = null;
            crafting.TryAddItemToSlot(646);
            crafting.TryAddItemToSlot(-1);
            crafting.TryAddItemToSlot(30);
            Assert.Null(crafting.slot1Image.sprite);

            crafting.TryAddItemToSlot(7);
            crafting.TryAddItemToSlot(7);
            Assert.Null(crafting.slot2Image.sprite);
            crafting.craftButton.onClick.Invoke();
            Assert.Equal("Please place two items.", crafting.resultText.text);
            Assert.True(world.NothingSent());
        }
    }

    [Fact]
    public void PanelButtonsClearCloseAndToggle()
    {
        using (World world = new World())
        {
            CraftingManager crafting = CraftingManager.instance;
            crafting.ToggleCraftingUI();
            Assert.True(crafting.craftingUI.activeSelf);
            crafting.ToggleCraftingUI();
            Assert.False(crafting.craftingUI.activeSelf);

            crafting.ToggleCraftingUI();
            crafting.TryAddItemToSlot(7);
            crafting.TryAddItemToSlot(12);
            crafting.clearButton.onClick.Invoke();
            Assert.False(crafting.slot1Image.enabled || crafting.slot2Image.enabled);

            // Cleared slots take new items.
            crafting.TryAddItemToSlot(12);
            Assert.Same(GameManager.instance.blockSprites[12], crafting.slot1Image.sprite);

            crafting.closeButton.onClick.Invoke();
            Assert.False(crafting.craftingUI.activeSelf);
        }
    }
}
