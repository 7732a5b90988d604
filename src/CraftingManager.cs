/*
 * Holds two crafting slots by item name, shows their sprites, and sends a craft request to the
 * server as a chat command. TryAddItemToSlot looks up an item ID in GameManager's items and
 * blockSprites, refuses an item already in a slot, and fills the first free slot through
 * SetSlotItem. The craft button needs both slots filled; it sends "/craft A+B", clears the slots,
 * then shows a pending message. An empty name marks a free slot. Awake sets the static instance,
 * and Start wires the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CraftingManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so each new instance overwrites it.
    /// </summary>
    public static CraftingManager instance; // Singleton reference

    [Header("UI References")]
    public GameObject craftingUI; // Parent panel
    public Image slot1Image; // UI image showing item in slot 1
    public Image slot2Image; // UI image showing item in slot 2
    public Button craftButton; // Button to trigger crafting
    public TMP_Text resultText; // Text to show result/errors
    public Button clearButton; // Button to clear the slots
    public Button closeButton; // Button to close the crafting UI

    [Header("Slot Data")]
    private string item1Name = "";
    private string item2Name = "";

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (craftButton != null)
        {
            craftButton.onClick.AddListener(OnCraftButtonPressed);
        }
        else
        {
            Debug.LogWarning("Craft button not assigned in CraftingManager.");
        }

        if (clearButton != null)
        {
            clearButton.onClick.AddListener(ClearSlots);
        }
        else
        {
            Debug.LogWarning("Clear button not assigned in CraftingManager.");
        }

        if (closeButton != null)
        {
            closeButton.onClick.AddListener(() => {
                craftingUI.SetActive(false);
            });
        }
        else
        {
            Debug.LogWarning("Close button not assigned in CraftingManager.");
        }
    }

    public void SetSlotItem(int slotIndex, string itemName, Sprite itemSprite)
    {
        // Returns before touching either slot, so an invalid call leaves both slots unchanged.
        if (string.IsNullOrEmpty(itemName) || itemSprite == null)
        {
            Debug.LogWarning("[CraftingManager] SetSlotItem received invalid data.");
            return;
        }

        // Only indexes 1 and 2 fill a slot; any other index changes nothing, but the log line
        // below still runs.
        if (slotIndex == 1)
        {
            item1Name = itemName;
            slot1Image.sprite = itemSprite;
            slot1Image.enabled = true;
        }
        else if (slotIndex == 2)
        {
            item2Name = itemName;
            slot2Image.sprite = itemSprite;
            slot2Image.enabled = true;
        }

        Debug.Log($"[CraftingManager] Set slot {slotIndex} to item {itemName}");
    }

    public void OnCraftButtonPressed()
    {
        if (string.IsNullOrEmpty(item1Name) || string.IsNullOrEmpty(item2Name))
        {
            if (resultText != null)
            {
                resultText.text = "Please place two items.";
            }
            return;
        }

        // No validation done client-side. Just send the request to the server.
        ClientSend.SendChatMessage($"/craft {item1Name}+{item2Name}");
        // The text is built before ClearSlots because that call empties both names; built
        // afterwards, it would read "Trying to craft  + ...".
        string tryingText = $"Trying to craft {item1Name} + {item2Name}...";

        // Slots are cleared before the text is set, since ClearSlots also empties the text.
        ClearSlots();

        if (resultText != null)
        {
            resultText.text = tryingText;
        }
    }

    public void ClearSlots()
    {
        // Also blanks resultText, so any message must be set after this call.
        item1Name = item2Name = "";
        slot1Image.sprite = null;
        slot2Image.sprite = null;
        slot1Image.enabled = false;
        slot2Image.enabled = false;
        if (resultText != null)
        {
            resultText.text = "";
        }
    }

    public void ToggleCraftingUI()
    {
        if (craftingUI != null)
        {
            // Flips the panel's own active flag, so each call switches between shown and hidden.
            craftingUI.SetActive(!craftingUI.activeSelf);
            return;
        }

        Debug.LogWarning("Crafting UI not assigned.");
    }

    public void TryAddItemToSlot(int itemID)
    {
        // The ID indexes GameManager's items list; with 10 items, IDs 0 to 9 pass and 10 is
        // rejected.
        if (itemID < 0 || itemID >= GameManager.instance.items.Count)
        {
            Debug.LogWarning($"[Crafting] Invalid item ID: {itemID}");
            return;
        }

        Item itemObject = GameManager.instance.items[itemID];
        if (itemObject == null)
        {
            Debug.LogWarning($"[Crafting] No item data found for ID {itemID}");
            return;
        }

        // The item's textureID indexes blockSprites, so its range is checked against that list.
        int texID = itemObject.textureID;
        if (texID < 0 || texID >= GameManager.instance.blockSprites.Count)
        {
            Debug.LogWarning($"[Crafting] Invalid sprite index ({texID}) for item ID {itemID}");
            return;
        }

        Sprite sprite = GameManager.instance.blockSprites[texID];
        if (sprite == null)
        {
            Debug.LogWarning($"[Crafting] Sprite is null for item ID {itemID} at index {texID}");
            return;
        }

        // Comparing names keeps the same item from filling both slots.
        if (itemObject.name == item1Name || itemObject.name == item2Name)
        {
            Debug.Log($"[Crafting] Item {itemObject.name} already in a slot.");
            return;
        }

        // Try placing in first free slot
        if (string.IsNullOrEmpty(item1Name))
        {
            SetSlotItem(1, itemObject.name, sprite);
            return;
        }

        if (string.IsNullOrEmpty(item2Name))
        {
            SetSlotItem(2, itemObject.name, sprite);
            return;
        }

        // Neither slot changes; ClearSlots must run before a new item can be placed.
        Debug.Log("[Crafting] Both slots already filled.");
    }
}
