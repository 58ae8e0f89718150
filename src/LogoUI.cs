/*
 * Turns the ad panel on and off through two private methods.
 */
using UnityEngine;

public class LogoUI : MonoBehaviour {

    public GameObject adPanel;

    void showSlefAd()
    {
        adPanel.SetActive(true);
    }

    void closeSlefAd()
    {
        adPanel.SetActive(false);
    }
}
