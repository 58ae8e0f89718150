using UnityEngine;

public class Global {

    // Set once the house ad was closed or clicked, so it is not shown again.
    public static bool showMyAd = false;
    // The run's score, counted up by the game over panel.
    public static int score = 0;
    // The store page the rate button opens.
    public static string rateUrl = "market://details?id=" + Application.identifier;
}
