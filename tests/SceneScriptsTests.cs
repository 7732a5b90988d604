/*
 * Checks scene behaviours in a fresh World for each test. Each case sets up rigidbody or player
 * state, advances frames with World.Frames, and asserts on positions, velocities, scale, text or
 * parenting. Disposing the World at the end of each using block tears the scene down.
 */
using UnityEngine;
using Xunit;

public class SceneScriptsTests
{
    [Fact]
    public void PlatformHoldsOnlyAFallingPlayerFromAbove()
    {
        using (World world = new World())
        {
            Rigidbody2D player = World.Player.GetComponent<Rigidbody2D>();
            // Starting at 0.5 and moving down, the player must end one frame at y 0.25 with
            // vertical velocity zeroed and horizontal velocity 1 kept.
            player.position = new Vector2(20f, 0.5f);
            player.velocity = new Vector2(1f, -5f);
            World.Frames(1);
            Assert.Equal(new Vector2(20f, 0.25f), player.position);
            Assert.Equal(new Vector2(1f, 0f), player.velocity);

            // Moving upward at y 0.4, the player is expected not to be snapped to 0.25; its
            // position must stay unchanged.
            player.velocity = new Vector2(0f, 2f);
            player.position = new Vector2(20f, 0.4f);
            World.Frames(1);
            Assert.Equal(new Vector2(20f, 0.4f), player.position);

            // Falling from below the platform at y -0.1, the player is not caught and keeps its
            // velocity of -5.
            player.velocity = new Vector2(0f, -5f);
            player.position = new Vector2(20f, -0.1f);
            World.Frames(1);
            Assert.Equal(new Vector2(0f, -5f), player.velocity);

            // A body other than the player, placed where the player was caught, must keep both its
            // position and its velocity through the frame.
            GameObject crate = new GameObject("Crate");
            crate.AddComponent<BoxCollider2D>();
            Rigidbody2D body = crate.AddComponent<Rigidbody2D>();
            body.position = new Vector2(20f, 0.5f);
            body.velocity = new Vector2(0f, -5f);
            World.Frames(1);
            Assert.Equal(new Vector2(20f, 0.5f), body.position);
            Assert.Equal(new Vector2(0f, -5f), body.velocity);
        }
    }

    [Fact]
    public void SignPulsesWithinFivePercent()
    {
        using (World world = new World())
        {
            Transform sign = World.Find<SignOverlayPulse>("Sign").transform;
            float smallest = 2f, largest = 0f;
            // 240 frames of a sixtieth of a second cover four seconds. The extremes seen must lie
            // within 0.95 to 0.96 and 1.04 to 1.05, about five percent either side of 1.
            for (int i = 0; i < 240; i++)
            {
                World.Frames(1);
                smallest = System.Math.Min(smallest, sign.localScale.x);
                largest = System.Math.Max(largest, sign.localScale.x);
            }
            Assert.InRange(smallest, 0.95f, 0.96f);
            Assert.InRange(largest, 1.04f, 1.05f);
        }
    }

    [Fact]
    public void NameTagShowsTheNameWithoutRainbowTags()
    {
        using (World world = new World())
        {
            // One frame lets the tag's script run before its text is read.
            World.Frames(1);
            Assert.Equal("Player", World.Find<StripRainbowDisplay>("Name Tag").playerNameText.text);
        }
    }

    [Fact]
    public void WingsShowWhileWorn()
    {
        using (World world = new World())
        {
            Transform wings = World.Find<Transform>("WingsParticles(Clone)");
            // The wings clone is expected as a child of the player, half a unit above it.
            Assert.Same(World.Player.transform, wings.parent);
            Assert.Equal(new Vector3(0f, 0.5f, 0f), wings.localPosition);

            // With clothes slot 4 set to 0 and UpdateWings called, the clone must, after one
            // frame, compare equal to null and no longer be found.
            World.Player.clothes[4] = 0;
            World.Player.GetComponent<WingsParticleHandler>().UpdateWings();
            World.Frames(1);
            Assert.True(wings == null);
            Assert.Null(World.Find<Transform>("WingsParticles(Clone)"));
        }
    }
}
