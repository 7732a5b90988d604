using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class SmartPlatform : MonoBehaviour
{
    private BoxCollider2D col;

    void Awake()
    {
        col = GetComponent<BoxCollider2D>();
        // Being a trigger, the collider never blocks anything; landing is done by hand below.
        col.isTrigger = true; // we never use physics collisions
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Only objects tagged Player are held; anything else falls through.
        if (!other.CompareTag("Player")) return;

        Rigidbody2D rb = other.attachedRigidbody;
        if (rb == null) return;

        // Player is rising → ignore completely
        if (rb.velocity.y > 0f) return;

        // Player is feet-level or below → ignore
        if (rb.position.y <= col.bounds.center.y) return;

        // Otherwise → stop fall and place on top
        rb.velocity = new Vector2(rb.velocity.x, 0f);
        Vector2 pos = rb.position;
        // Snaps the body's position to the platform's top edge.
        pos.y = col.bounds.max.y;
        rb.position = pos;
    }
}
