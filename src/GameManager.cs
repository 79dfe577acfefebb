/*
 * Ends a run or finishes the level. EndGame's flag is never reset, so later calls in the same
 * scene do nothing. The reload after restartDelay builds a fresh GameManager, while completeLevel
 * loads the next build index at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    bool gameHasEnded = false;
    public float restartDelay = 1f;

    public void completeLevel()
    {
        Debug.Log("Level complete");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    /// <summary>
    /// Ends the run once; the scene restarts after restartDelay.
    /// </summary>
    public void EndGame()
    {
        if (gameHasEnded == false)
        {
            gameHasEnded = true;
            Debug.Log("Game over");
            Invoke("Restart", restartDelay);
        }
    }

    void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
