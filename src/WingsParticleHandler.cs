using UnityEngine;

public class WingsParticleHandler : MonoBehaviour
{
    public Transform playerRoot;
    private GameObject wingsParticleInstance;

    void Start()
    {
        // Initialize the wings particle effect based on player state
        UpdateWings();
    }

    public void UpdateWings()
    {
        // Remove existing particles if any
        if (wingsParticleInstance != null)
        {
            Destroy(wingsParticleInstance);
            // Destroy completes at frame end; clearing the field now keeps later calls from
            // reusing the dying instance.
            wingsParticleInstance = null;
        }

        // Check if the player has the Wings accessory equipped
        if (GameManager.players.ContainsKey(Client.instance.myId) &&
            GameManager.players[Client.instance.myId].clothes[4] != 0)
        {
            // Load and instantiate the wings particle effect
            GameObject particlePrefab = Resources.Load<GameObject>("Particles/WingsParticles");
            if (particlePrefab != null)
            {
                // Parented to playerRoot so it moves with the player, half a unit above its
                // origin.
                wingsParticleInstance = Instantiate(particlePrefab, playerRoot);
                wingsParticleInstance.transform.localPosition = new Vector3(0, 0.5f, 0);
            }
        }
    }
}
