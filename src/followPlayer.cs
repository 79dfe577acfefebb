/*
 * Keeps this object at offset from the player, easing in from a further (0,5,5) away at the start.
 */
using UnityEngine;

public class followPlayer : MonoBehaviour
{

    public Transform player;
    public Vector3 offset;
    private float animduration = 2;
    private Vector3 animoffset = new Vector3(0,5,5);
    private Vector3 moveVector;
    private float transition = 0;

    void Update()
    {
        moveVector = player.position + offset;
        if (transition > 1)
        {
            transform.position = moveVector;
        }
        else
        {
            transform.position = Vector3.Lerp(moveVector + animoffset, moveVector, transition);
            // Grows by deltaTime/2 per frame, so at 60 fps the ease ends after about 120 frames.
            transition += Time.deltaTime * 1 / animduration;
        }
    }
}
