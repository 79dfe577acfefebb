/*
 * Tells the assigned GameManager the level is complete when anything enters this trigger.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
    public GameManager gameManager;
    void OnTriggerEnter()
    {
        gameManager.completeLevel();
    }
}
