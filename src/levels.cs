/*
 * Writes a fixed level label into the assigned UI text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class levels : MonoBehaviour
{
    public Transform player;
    public Text scoreText;

    void Update()
    {
        scoreText.text = "level: ";
    }
}
