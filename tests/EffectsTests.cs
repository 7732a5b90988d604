using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    static readonly Dictionary<string, Action<Vector2, Vector2>> spawns = new Dictionary<string, Action<Vector2, Vector2>>
    {
        ["FlameIdle"] = (at, target) => FlameParticleSystem.SpawnIdle(at),
        ["FlameTrail"] = (at, target) => FlameParticleSystem.SpawnTrail(at),
        ["FlameSword"] = (at, target) => FlameSwordProjectile.Spawn(at, target),
        ["Gold"] = (at, target) => GoldParticleSystem.Spawn(at, target),
        ["GoldTrail"] = (at, target) => GoldTrailSystem.Spawn(at),
        ["GoldenBolt"] = (at, target) => GoldenBoltProjectile.Spawn(at, target, Client.instance.myId),
        ["LightningBullet"] = (at, target) => LightningBulletProjectile.Spawn(at, target),
        ["LightningIdle"] = (at, target) => LightningBulletProjectile.SpawnIdleEffect(at),
        ["LightningTrail"] = (at, target) => LightningBulletProjectile.SpawnTrailEffect(at),
        ["Trident"] = (at, target) => TridentProjectile.Spawn(at, target)
    };

    /// <summary>
    /// The live sparks under the effects object, by name where one is given.
    /// </summary>
    static SpriteRenderer[] Sparks(string name = null)
    {
        Transform effects = GameManager.instance.effects.transform;
        return UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(false)
            .Where(sr => sr.transform.parent == effects && (name == null || sr.gameObject.name == name))
            .ToArray();
    }

    static Vector2 Origin
    {
        get { return World.Player.transform.position; }
    }

    [Theory]
    [InlineData("FlameIdle")]
    [InlineData("FlameTrail")]
    [InlineData("FlameSword")]
    [InlineData("Gold")]
    [InlineData("GoldTrail")]
    [InlineData("GoldenBolt")]
    [InlineData("LightningBullet")]
    [InlineData("LightningIdle")]
    [InlineData("LightningTrail")]
    [InlineData("Trident")]
    public void SparksAppearMoveAndGo(string effect)
    {
        using (World world = new World())
        {
            spawns[effect](Origin, Origin + new Vector2(2f, 0f));
            World.Seconds(0.25f);

            SpriteRenderer[] sparks = Sparks();
            Assert.NotEmpty(sparks);
            Assert.Contains(sparks, sr => sr.sprite != null && sr.color.r + sr.color.g + sr.color.b < 3f);
            Vector3[] before = sparks.Select(sr => sr.transform.position).ToArray();
            World.Frames(1);
            Assert.Contains(sparks.Select((sr, i) => Vector2.Distance(sr.transform.position, before[i])), d => d > 0f);

            World.Seconds(4f);
            Assert.Empty(Sparks());
        }
    }

    [Fact]
    public void FlameSwordSlashEndsInImpactAtTarget()
    {
        using (World world = new World())
        {
            Vector2 target = Origin + new Vector2(3f, 1f);
            FlameSwordProjectile.Spawn(Origin, target);
            FlameSwordProjectile slash = UnityEngine.Object.FindObjectsOfType<FlameSwordProjectile>(true).Single();

            HashSet<SpriteRenderer> cores = new HashSet<SpriteRenderer>(Sparks("SlashCore"));
            for (int i = 0; i < 60 && Sparks("FlameCore").Length == 0; i++)
            {
                World.Frames(1);
                cores.UnionWith(Sparks("SlashCore"));
            }

            Assert.Equal(18, cores.Count);
            Assert.Equal(4, Sparks("FlameCore").Length);
            Assert.All(Sparks("FlameCore"), sr => Assert.Equal((Vector3)target, sr.transform.position));
            Assert.Equal(48, Sparks("FlameRing").Length);
            Assert.True(slash == null);
        }
    }

    [Fact]
    public void LightningBulletAndTridentBurstAtTarget()
    {
        using (World world = new World())
        {
            Vector2 target = Origin + new Vector2(0f, 2f);
            LightningBulletProjectile.Spawn(Origin, target);
            LightningBulletProjectile bullet = UnityEngine.Object.FindObjectsOfType<LightningBulletProjectile>(true).Single();
            World.Frames(1);
            Assert.NotEmpty(Sparks("LightningTrail"));

            while (bullet != null)
            {
                World.Frames(1);
            }
            Assert.Equal(4, Sparks("LightningCore").Length);
            Assert.All(Sparks("LightningCore"), sr => Assert.True(Vector2.Distance(sr.transform.position, target) <= 0.15f));
            Assert.Equal(34, Sparks("LightningRing").Length);

            TridentProjectile.Spawn(Origin, target);
            TridentProjectile trident = UnityEngine.Object.FindObjectsOfType<TridentProjectile>(true).Single();
            Assert.Same(GameManager.instance.items[499].texture, trident.GetComponent<SpriteRenderer>().sprite);
            while (trident != null)
            {
                World.Frames(1);
            }
            SpriteRenderer[] splash = Sparks("DeepseaIdle");
            Assert.InRange(splash.Length, 9, 15);
            Assert.All(splash, sr => Assert.True(Vector2.Distance(sr.transform.position, target) <= 0.4f));
        }
    }

    [Fact]
    public void GoldenBoltBurstsAndFliesBackToItsOwner()
    {
        using (World world = new World())
        {
            Vector2 target = Origin + new Vector2(3f, 0f);
            GoldenBoltProjectile.Spawn(Origin, target, Client.instance.myId);
            GoldenBoltProjectile bolt = UnityEngine.Object.FindObjectsOfType<GoldenBoltProjectile>(true).Single();
            while (Sparks("GoldBurst").Length == 0)
            {
                World.Frames(1);
            }
            Assert.Equal(20, Sparks("GoldBurst").Length);
            Assert.All(Sparks("GoldBurst"), sr => Assert.True(Vector2.Distance(sr.transform.position, target) <= 0.3f));
            // Every spark of every burst shares one dot and one material.
            Sprite dot = Sparks("GoldBurst")[0].sprite;
            Material material = Sparks("GoldBurst")[0].material;

            // The owner steps aside; the bolt still finds it.
            World.Player.transform.position += new Vector3(0f, 2f, 0f);
            World.Seconds(0.1f);
            Assert.True(bolt != null);
            Assert.True(Vector2.Distance(bolt.transform.position, target) > 0.5f);
            World.Seconds(1f);
            Assert.True(bolt == null);

            // An owner who has left takes the returning bolt with it at once.
            GoldenBoltProjectile.Spawn(Origin, Origin, 42);
            bolt = UnityEngine.Object.FindObjectsOfType<GoldenBoltProjectile>(true).Single();
            World.Frames(2);
            Assert.True(bolt == null);
            Assert.Equal(20, Sparks("GoldBurst").Length);
            Assert.All(Sparks("GoldBurst"), sr => { Assert.Same(dot, sr.sprite); Assert.Same(material, sr.material); });
        }
    }

    [Fact]
    public void PooledSystemReusesItsInactiveParticles()
    {
        using (World world = new World())
        {
            FlameParticleSystem.SpawnIdle(Origin);
            SpriteRenderer[] first = Sparks("P");
            World.Seconds(1.5f);
            Assert.Empty(Sparks("P"));

            FlameParticleSystem.SpawnIdle(Origin);
            SpriteRenderer[] second = Sparks("P");
            Assert.Equal(Math.Min(first.Length, second.Length), second.Intersect(first).Count());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<FlameParticleSystem>(true));
        }
    }
}
