using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Transform player;
    public Text scoreText;

    void Update()
    {
        // Writes the same constant every frame, so the label never changes with player position.
        scoreText.text = (1).ToString();
    }
}
