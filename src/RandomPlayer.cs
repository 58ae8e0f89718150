/*
 * Activates one character from players at scene load, chosen by the saved "headIdx" preference (0
 * when never saved) or at random when out of range, and hands it to the follow camera.
 */
using UnityEngine;

public class RandomPlayer : MonoBehaviour {

    public GameObject[] players;
    public FollowTarget follow;

    void Awake()
    {
        int index = PlayerPrefs.GetInt("headIdx");
        if (index >= players.Length)
        {   
            index = Random.Range(0, players.Length);
        }
        print("---------init :" + index);
        GameObject p = players[index];
        p.SetActive(true);
        if (follow != null)
        {
            follow.char_ctrl = p.GetComponent<CharacterController>();
            follow.target = p.transform;
        }

    }
}
