/*
 * Shows the campaign icon and picks its sprite by name: money, piece, brirolio_experience and
 * user_experience map to icons 0 to 3, and an unknown name still shows the icon with its previous
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Campaign_Icon_Change : MonoBehaviour
{
    public Image campaign_icon;
    public Sprite[] icons;
    
    public void open_Campaign(string campaign)
    {
        campaign_icon.gameObject.SetActive(true);

        switch (campaign)
        {
            case "money":
                campaign_icon.sprite = icons[0];
                break;
            case "piece":
                campaign_icon.sprite = icons[1];
                break;
            case "brirolio_experience":
                campaign_icon.sprite = icons[2];
                break;
            case "user_experience":
                campaign_icon.sprite = icons[3];
                break;
        }
    }
}
