/*
 * Drives a scripted session against the game's scripts. It builds the scene on the chosen port,
 * then steps one second of frames so the scene's objects get their first updates. After that it
 * acts as a player and prints what the scripts show. The checks run in order on the same live
 * scene: music and name tag, a craft from two slots, a click on the water tile while holding item
 * 211, and spark counts after ten effects spawn at the player.
 */
using System;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;

// Does Unity's part: builds the scene, runs the player loop at 60 frames a second and acts as a
// player would.
public static class Program
{
    const float Frame = 1f / 60f;

    static void Run(float seconds)
    {
        // The frame count is rounded from the length: 1 s gives 60 frames, 0.5 s gives 30, 3.5 s
        // gives 210, and Run(Frame) gives exactly one.
        for (int i = 0; i < Mathf.RoundToInt(seconds / Frame); i++)
        {
            PlayerLoop.RunFrame(Frame);
            // The sleep only paces wall time; each step still hands the loop the fixed Frame,
            // however long the sleep lasts.
            Thread.Sleep(16);
        }
    }

    static int Sparks()
    {
        Transform effects = GameManager.instance.effects.transform;
        // Only active sprite renderers whose direct parent is the Effects object count, so sparks
        // nested deeper are left out.
        return UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(false).Count(sr => sr.transform.parent == effects);
    }

    public static void Main(string[] args)
    {
        // Without an argument, the port that Client connects to by default.
        int port = args.Length > 0 ? int.Parse(args[0]) : new Client().port;
        // The scene must exist before any frame runs, and the first second lets Awake and Start
        // settle before anything is read.
        Scene.Build(port);
        Run(1f);

        AudioSource music = AudioManager.instance.musicSource;
        Console.WriteLine($"Music: {music.clip.name}, volume {music.volume}");
        Console.WriteLine("Name tag: " + UnityEngine.Object.FindObjectsOfType<StripRainbowDisplay>(false)[0].playerNameText.text);

        CraftingManager crafting = CraftingManager.instance;
        crafting.ToggleCraftingUI();
        crafting.TryAddItemToSlot(1);
        crafting.TryAddItemToSlot(2);
        crafting.craftButton.onClick.Invoke();
        Console.WriteLine("Crafting: " + crafting.resultText.text);

        InventoryManager.instance.uiInventory.AddItem(211, 5);
        WorldManager.instance.currentBlockToPlaceID = 211;
        // ScreenToWorldPoint here returns its input, so this screen point is the world point (6.5,
        // 2.5), the centre of the water tile.
        Input.mousePosition = new Vector3(Scene.waterTile.x + 0.5f, Scene.waterTile.y + 0.5f, 0f);
        Input.SetMouseButtonDown(0);
        // One frame is enough for the click to be seen and handled before the line is checked.
        Run(Frame);
        Console.WriteLine("Fishing line shows: " + FishingLineRenderer.instance.GetComponent<LineRenderer>().enabled);

        // Scene.Build stored the player under Client's id, so this lookup finds it.
        Vector2 at = GameManager.players[Client.instance.myId].transform.position;
        Vector2 target = at + new Vector2(3f, 1f);
        FlameParticleSystem.SpawnIdle(at);
        FlameParticleSystem.SpawnTrail(at);
        FlameSwordProjectile.Spawn(at, target);
        GoldParticleSystem.Spawn(at, target);
        GoldTrailSystem.Spawn(at);
        GoldenBoltProjectile.Spawn(at, target, Client.instance.myId);
        LightningBulletProjectile.Spawn(at, target);
        LightningBulletProjectile.SpawnIdleEffect(at);
        LightningBulletProjectile.SpawnTrailEffect(at);
        TridentProjectile.Spawn(at, target);
        // The two waits add up to 4 s, the times named in the output.
        Run(0.5f);
        Console.WriteLine($"Sparks under Effects after 0.5 s: {Sparks()}");
        Run(3.5f);
        Console.WriteLine($"Sparks under Effects after 4 s: {Sparks()}");

        PlayerLoop.TearDown();
    }
}
