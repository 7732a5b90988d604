/*
 * Spawns a short burst of sparks under the Effects object. Each spark gets a random offset, size,
 * one of four blue colours and an outward velocity, then a BurstParticle moves, fades and removes
 * it. The sprite and additive material are the ones LightningBulletProjectile hands out.
 */
using UnityEngine;

/// <summary>
/// Deep-sea sparks, made the way LightningBulletProjectile.SpawnIdleEffect makes its own.
/// </summary>
public static class DeepseaParticleSystem
{
    private static readonly Color[] deepseaColors = new Color[]
    {
        new Color(0f, 0.3f, 0.6f),
        new Color(0f, 0.5f, 0.8f),
        new Color(0.1f, 0.8f, 0.9f),
        new Color(0.4f, 1f, 0.9f)
    };

    public static void SpawnIdle(Vector2 position)
    {
        // The integer Range excludes its upper bound, so a burst has 3, 4 or 5 sparks.
        int count = Random.Range(3, 6);
        for (int i = 0; i < count; i++)
        {
            GameObject p = new GameObject("DeepseaIdle");
            p.transform.SetParent(GameManager.instance.effects.transform);
            p.transform.position = position + new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f));
            float sz = Random.Range(0.6f, 1.2f);
            // The same size is given to BurstParticle as initialSize, so it shrinks from the size
            // it starts at.
            p.transform.localScale = Vector3.one * sz;

            SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
            sr.sprite = LightningBulletProjectile.GetCircleSprite();
            sr.material = LightningBulletProjectile.GetAdditiveMaterial();
            sr.sortingOrder = 1999;
            sr.color = deepseaColors[Random.Range(0, deepseaColors.Length)];

            // The angle is drawn in degrees and converted to radians; the unit direction is then
            // scaled to a speed between 1 and 3.
            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * Random.Range(1f, 3f);

            BurstParticle particle = p.AddComponent<BurstParticle>();
            particle.velocity = vel;
            // BurstParticle fades alpha and size linearly to zero over this 0.3 to 0.6 s before
            // destroying the spark.
            particle.lifetime = Random.Range(0.3f, 0.6f);
            particle.initialSize = sz;
        }
    }
}
