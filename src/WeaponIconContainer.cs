/*
 * Shows the icon at a given index from the icons array and hides all the others, optionally
 * tinting the shown icon's UISprite.
 */
using UnityEngine;

public class WeaponIconContainer : MonoBehaviour {

    public GameObject[] icons;
    public GameObject killIcon;

    /// <summary>
    /// An index outside 0 to icons.Length-1 matches no slot, so every icon is hidden; for example,
    /// -1 leaves none active.
    /// </summary>
    public void ActivateOnly(int whc)
    {
        for(int i=0;i<icons.Length;i++)
        {
            if (i == whc)
                icons[i].SetActive(true);
            else
                icons[i].SetActive(false);
        }
    }

    /// <summary>
    /// The HUD icon of the weapon in hand; WeaponManager sends it.
    /// </summary>
    public void ChangeIcon(int whc)
    {
        ActivateOnly(whc);
    }

    public void ActivateOnlyAndSetColor(int whc, Color color)
    {
        for (int i = 0; i < icons.Length; i++)
        {
            if (i == whc)
            {
                icons[i].SetActive(true);
                // Icons without a UISprite are still activated, just not tinted.
                if (icons[i].GetComponent<UISprite>() != null)
                    icons[i].GetComponent<UISprite>().color = color;
            }
            else
                icons[i].SetActive(false);
        }
    }

}
