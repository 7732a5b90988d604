/*
 * Runs the local player's fishing cast on the client. Each frame, Update tracks the held item to
 * choose a lure. On a left click on a tile of block 23, while the player's clothes hold one of the
 * listed IDs, it calls TryStartFishing, which marks the cast active, draws the line and sends a
 * start message and a fishing request to the server. The cast ends on ReceiveFishingResult, on
 * moving away, on the 10-second timeout or on CloseFishingPanel, and each of these paths resets
 * both isFishing and fishingTimeout.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FishingManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake that runs; later instances leave it unchanged.
    /// </summary>
    public static FishingManager instance;

    public GameObject fishingPanel;
    public TMP_Text statusText; 
    public Image resultItemIcon;
    public Button closeButton;

    /// <summary>
    /// True from TryStartFishing until the cast ends; while it is true, Update skips lure selection
    /// and click handling.
    /// </summary>
    private bool isFishing;

    /// <summary>
    /// The player's position when the cast began; Update ends the cast once the player is more than
    /// 0.5 units from it.
    /// </summary>
    private Vector2 fishingStartPosition;

    /// <summary>
    /// -1 means no lure; TryStartFishing refuses to cast unless this is 211.
    /// </summary>
    private int selectedLureID = -1;
    /// <summary>
    /// Starts at -1, so the first frame always evaluates the held item.
    /// </summary>
    private int lastSelectedItemID = -1;

    /// <summary>
    /// Time.time deadline, or -1 when none is armed; a cast at 42 s times out once Time.time passes
    /// 52 s.
    /// </summary>
    private float fishingTimeout = -1f;

    private void Awake()
    {
        if (instance == null) instance = this;

        if (closeButton != null)
        {
            closeButton.onClick.AddListener(CloseFishingPanel);
        }

        // No null check here, so fishingPanel must be assigned in the Inspector.
        fishingPanel.SetActive(false);
    }

    private void Update()
    {
        // This timeout path clears only the two state fields and makes no renderer or network
        // call.
        if (fishingTimeout > 0f && Time.time > fishingTimeout)
        {
            Debug.LogWarning("[Fishing] Fishing timed out. Resetting.");
            isFishing = false;
            fishingTimeout = -1f;
        }

        if (isFishing)
        {
            // Straight-line distance in world units: start (3,4) and now (3.3,4.4) gives exactly
            // 0.5, which is not over the limit, so the cast continues.
            float dist = Vector2.Distance(GameManager.players[Client.instance.myId].transform.position, fishingStartPosition);
            if (dist > 0.5f)
            {
                FishingLineRenderer.instance.StopFishing();
                ClientSend.FishingLineStop();
                isFishing = false;
                fishingTimeout = -1f;
            }
            // While a cast is active, lure selection and new clicks are skipped.
            return;
        }

        // The lure choice is re-evaluated only when the held item changes, not on every frame.
        int heldID = WorldManager.instance.currentBlockToPlaceID;
        if (heldID != lastSelectedItemID)
        {
            lastSelectedItemID = heldID;

            if (heldID == 211)
            {
                selectedLureID = 211;
                Debug.Log("[Fishing] Lure selected.");
            }
            else
            {
                selectedLureID = -1;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Clicks that land on UI elements never reach the world.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) return;

            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Flooring maps the world point to the tile that contains it, so (-0.2, 3.7) becomes
            // (-1, 3), which the bounds check below rejects.
            Vector2Int tile = new Vector2Int(Mathf.FloorToInt(mousePos.x), Mathf.FloorToInt(mousePos.y));

            if (tile.x < 0 || tile.x >= WorldManager.instance.worldWidth ||
                tile.y < 0 || tile.y >= WorldManager.instance.worldHeight)
                return;

            // Only layer 0 of the world is tested for the clicked block.
            WorldManager.Block block = WorldManager.instance.worldLayers[0][tile.x, tile.y];

            if (block.id == 23)
            {
                PlayerManager player = GameManager.players[Client.instance.myId];
                bool holdingFishingRod = false;

                // Scans the player's clothes array and stops at the first matching ID.
                foreach (int id in player.clothes)
                {
                    if (id == 210 || id == 212 || id == 213 || id == 365) // fishing rod IDs
                    {
                        holdingFishingRod = true;
                        break;
                    }
                }

                if (holdingFishingRod)
                {
                    TryStartFishing(block.id, tile.x, tile.y);
                }
            }
        }
    }


    /// <summary>
    /// The guards run in order: no active cast, lure 211 selected, and item 211 in the inventory.
    /// Any failure returns silently. The clicked block ID is used only in the server request.
    /// </summary>
    public void TryStartFishing(int clickedBlockID, int tileX, int tileY)
    {
        if (isFishing)
        {
            return;
        }

        if (selectedLureID != 211)
        {
            return;
        }

        if (!InventoryManager.instance.HasItem(211))
        {
            return;
        }

        // State is set before the visuals and network calls, so Update's movement and timeout
        // checks cover this cast from the next frame.
        isFishing = true;
        fishingTimeout = Time.time + 10f;

        fishingStartPosition = GameManager.players[Client.instance.myId].transform.position;

        // The tile's centre: tile (5,7) gives (5.5, 7.5).
        Vector2 worldPos = new Vector2(tileX + 0.5f, tileY + 0.5f);

        Transform playerTransform = GameManager.players[Client.instance.myId].transform;
        FishingLineRenderer.instance.StartFishing(worldPos, playerTransform);


        ClientSend.FishingLineStart(worldPos);
        ClientSend.SendFishingRequest(clickedBlockID, tileX, tileY, selectedLureID);
    }



    /// <summary>
    /// Clears the cast state first, so a new cast can start at once. An itemID of -1 or a
    /// non-positive amount still plays the bite and ends the cast, but adds nothing.
    /// </summary>
    public void ReceiveFishingResult(int itemID, int amount = 1)
    {
        isFishing = false;
        fishingTimeout = -1f;

        FishingLineRenderer.instance.TriggerBite();

        // The line stays visible for 0.5 s after the bite.
        Invoke(nameof(StopFishingVisual), 0.5f);

        if (itemID == -1 || amount <= 0)
        {
            return;
        }

        AddItemToInventory(itemID, amount);
    }

    private void StopFishingVisual()
    {
        // A cast started during the delay owns the line now.
        if (isFishing) return;
        FishingLineRenderer.instance.StopFishing();
        ClientSend.FishingLineStop();
    }

    /// <summary>
    /// Works in two passes: it adds to the first slot that already holds itemID, and only if there
    /// is none does it fill the first empty slot (null, id 0 or quantity 0). If both passes fail,
    /// the catch is only logged.
    /// </summary>
    private void AddItemToInventory(int itemID, int amount)
    {
        GameItem[] items = InventoryManager.instance.uiInventory.items;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null && items[i].id == itemID)
            {
                items[i].quantity += amount;
                InventoryManager.instance.UpdateInventorySlot(i);
                return;
            }
        }

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == null || items[i].id == 0 || items[i].quantity == 0)
            {
                items[i] = new GameItem { id = itemID, quantity = amount };
                InventoryManager.instance.UpdateInventorySlot(i);
                return;
            }
        }

        Debug.LogWarning("[FishingManager] Inventory full. Could not add caught fish.");
    }

    /// <summary>
    /// Shows the panel with a message and hides the result icon.
    /// </summary>
    private void ShowFishingPanel(string message)
    {
        fishingPanel.SetActive(true);
        statusText.text = message;
        resultItemIcon.enabled = false;
    }

    /// <summary>
    /// Sets the text and icon but leaves the panel's visibility as it is.
    /// </summary>
    private void ShowResult(Sprite itemSprite, string status)
    {
        statusText.text = status;
        resultItemIcon.sprite = itemSprite;
        resultItemIcon.enabled = true;
    }

    private void ShowStatus(string message)
    {
        fishingPanel.SetActive(true);
        statusText.text = message;
        resultItemIcon.enabled = false;
    }

    /// <summary>
    /// Wired to closeButton in Awake. It also cancels any cast and always stops the line and sends
    /// the stop message, even when no cast was active.
    /// </summary>
    public void CloseFishingPanel()
    {
        fishingPanel.SetActive(false);
        isFishing = false;
        fishingTimeout = -1f;
        FishingLineRenderer.instance.StopFishing();
        ClientSend.FishingLineStop();
    }
}
