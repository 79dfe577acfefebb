/*
 * Logs a message and then closes the running application when quit is called.
 */
using UnityEngine;

public class credits : MonoBehaviour
{
    public void quit()
    {
        Debug.Log("Quit");
        Application.Quit();
    }
}
