using UnityEngine;
using TMPro;

public class StripRainbowDisplay : MonoBehaviour
{
    public TextMeshProUGUI playerNameText;
    public string username;

    void Start()
    {
        //If the script is attached to the player name displayer we can call this
        if (playerNameText == null)
        {
            // Only applies when this object also carries the text component; otherwise the next
            // line throws.
            playerNameText = GetComponent<TextMeshProUGUI>();
        }

        // Set the player name (strip rainbow tags)
        playerNameText.text = StripRainbowTags(username);

    }

    public static string StripRainbowTags(string name)
    {
        // Only these exact lowercase tags are removed; a null username throws here.
        return name.Replace("<rainbow>", "").Replace("</rainbow>", "");
    }
}
