/*
 * Builds every object the example needs and gives the port to Client before anything wakes. Make
 * keeps each root inactive and collects it, while a child only gets its parent and so stays
 * inactive through its root. Once all fields are set, the roots are activated in the order they
 * were made, which runs Awake on them and their active children. The water tile is written last
 * because the block grid exists only after WorldManager has woken.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene that Unity would load from its scene file. Each object is inactive while its
/// fields are set, then activated, so Awake sees them set.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Program aims the mouse at the centre of this tile, and Build marks it as water.
    /// </summary>
    public static readonly Vector2Int waterTile = new Vector2Int(6, 2);

    public static void Build(int port)
    {
        List<GameObject> roots = new List<GameObject>();
        // A child is not deactivated itself: its activity follows its root, and an explicit
        // SetActive(false), as on the crafting panel, keeps it and everything below it asleep when
        // the root wakes.
        GameObject Make(string name, GameObject parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent == null)
            {
                go.SetActive(false);
                roots.Add(go);
            }
            else
            {
                go.transform.SetParent(parent.transform);
            }
            return go;
        }

        // Camera.main finds the camera by this tag.
        Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        // The bound is inclusive, giving 646 items with ids 0 to 645, so the ids used here and by
        // Program (210, 211 and 644) are valid indices.
        for (int i = 0; i <= 645; i++)
        {
            // Blank placeholders stand for the item art.
            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 32f);
            // The id, the list index and textureID are all i, so items[id] and
            // blockSprites[textureID] both reach this item's entries.
            gameManager.items.Add(new Item { id = i, name = "Item " + i, textureID = i, texture = sprite });
            gameManager.blockSprites.Add(sprite);
        }
        // Every spawned effect is parented here, and Program counts sparks under it.
        gameManager.effects = Make("Effects");

        Client client = Make("Client").AddComponent<Client>();
        // Set before activation so that Start connects to this port rather than the default 7777.
        client.port = port;

        GameObject player = Make("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(3f, 3f, 0f);
        PlayerManager playerManager = player.AddComponent<PlayerManager>();
        playerManager.clothes = new int[] { 0, 0, 0, 210, 644 }; // a fishing rod and wings
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<WingsParticleHandler>().playerRoot = player.transform;
        // myId is 0 unless changed, so the player is stored under 0, where Program looks it up.
        GameManager.players[client.myId] = playerManager;

        WorldManager world = Make("World").AddComponent<WorldManager>();
        // These must be set before the world wakes, because Awake sizes layer 0 from them: here a
        // 10 by 10 grid, which holds tile (6, 2).
        world.worldWidth = 10;
        world.worldHeight = 10;

        Make("Inventory").AddComponent<InventoryManager>();
        Make("Fishing Line").AddComponent<FishingLineRenderer>();

        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        audio.audios = new Audio[]
        {
            new Audio { name = "WTGATE", audio = new AudioClip("WTGATE", 120f) },
            new Audio { name = "clk", audio = new AudioClip("clk", 0.2f) }
        };

        GameObject canvas = Make("Canvas");
        Make("Jump Button", canvas).AddComponent<Button>();
        Make("Menu Button", canvas).AddComponent<Button>();
        GameObject slider = Make("Music Slider", canvas);
        slider.AddComponent<Slider>();
        // The slider and its initialiser share one object, so the initialiser can reach the slider
        // through it.
        slider.AddComponent<MusicVolumeSliderInit>();

        CraftingManager crafting = Make("Crafting", canvas).AddComponent<CraftingManager>();
        crafting.craftingUI = Make("Crafting Panel", crafting.gameObject);
        // The panel starts hidden, so when the canvas wakes, neither it nor its slots, buttons and
        // text get Awake yet.
        crafting.craftingUI.SetActive(false);
        crafting.slot1Image = Make("Slot 1", crafting.craftingUI).AddComponent<Image>();
        crafting.slot2Image = Make("Slot 2", crafting.craftingUI).AddComponent<Image>();
        crafting.craftButton = Make("Craft Button", crafting.craftingUI).AddComponent<Button>();
        crafting.clearButton = Make("Clear Button", crafting.craftingUI).AddComponent<Button>();
        crafting.closeButton = Make("Close Button", crafting.craftingUI).AddComponent<Button>();
        crafting.resultText = Make("Result Text", crafting.craftingUI).AddComponent<TextMeshProUGUI>();

        FishingManager fishing = Make("Fishing", canvas).AddComponent<FishingManager>();
        // Unlike the crafting panel, this one is left active, so its children wake with the
        // canvas.
        fishing.fishingPanel = Make("Fishing Panel", fishing.gameObject);
        fishing.statusText = Make("Status Text", fishing.fishingPanel).AddComponent<TextMeshProUGUI>();
        fishing.resultItemIcon = Make("Result Icon", fishing.fishingPanel).AddComponent<Image>();
        fishing.closeButton = Make("Close Button", fishing.fishingPanel).AddComponent<Button>();

        GameObject nameTag = Make("Name Tag", canvas);
        nameTag.AddComponent<TextMeshProUGUI>();
        // The username keeps its rainbow tags; Program prints the text the display shows for it.
        nameTag.AddComponent<StripRainbowDisplay>().username = "<rainbow>Player</rainbow>";

        GameObject platform = Make("Platform");
        platform.transform.position = new Vector3(20f, 0f, 0f);
        platform.transform.localScale = new Vector3(4f, 0.5f, 1f);
        platform.AddComponent<SmartPlatform>();

        Make("Sign").AddComponent<SignOverlayPulse>();

        // Waking in creation order means GameManager and Client have set their instance fields
        // before the objects made after them run Awake.
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }

        // The world's blocks arrive once WorldManager has made its layers.
        world.worldLayers[0][waterTile.x, waterTile.y].id = 23;
    }
}
