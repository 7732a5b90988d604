/*
 * Draws a two-point line from the player to the cast target. StartFishing stores both and shows
 * the line, Update redraws it each frame so the first point follows the player, TriggerBite lowers
 * the end, and StopFishing hides it. RequireComponent makes the LineRenderer exist before Awake
 * fetches it.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class FishingLineRenderer : MonoBehaviour
{
    public static FishingLineRenderer instance;

    private LineRenderer line;
    private Transform player;
    private Vector2 target;

    private void Awake()
    {
        instance = this;
        line = GetComponent<LineRenderer>();
        line.positionCount = 2;
        line.enabled = false;
    }

    public void StartFishing(Vector2 _target, Transform _player)
    {
        target = _target;
        player = _player;
        line.enabled = true;
        UpdateLine();
    }

    public void TriggerBite()
    {
        // The bobber dips a little below the water line.
        target.y -= 0.3f;
        UpdateLine();
    }

    public void StopFishing()
    {
        // Clearing the player stops UpdateLine from writing positions until the next cast.
        player = null;
        line.enabled = false;
    }

    private void Update()
    {
        UpdateLine();
    }

    private void UpdateLine()
    {
        // The line follows the player while a cast is on.
        if (player == null) return;
        line.SetPosition(0, player.position);
        line.SetPosition(1, target);
    }
}
