/*
 * Runs one second of frames after building the scene. It then checks that the manager singletons
 * exist and hold their starting state: 646 items and slots, music playing, and the crafting and
 * fishing panels hidden.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SceneStartsItsScripts()
    {
        using (World world = new World())
        {
            World.Seconds(1f);

            Assert.NotNull(GameManager.instance);
            Assert.Equal(646, GameManager.instance.items.Count);
            Assert.Equal("Player", World.Player.gameObject.tag);
            Assert.True(AudioManager.instance.musicSource.isPlaying);
            Assert.Equal(646, InventoryManager.instance.slots.Length);
            Assert.False(CraftingManager.instance.craftingUI.activeSelf);
            Assert.False(FishingManager.instance.fishingPanel.activeSelf);
        }
    }
}
