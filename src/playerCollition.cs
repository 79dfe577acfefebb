/*
 * On hitting a collider tagged obstacle, marks the player dead, starts the death animation, turns
 * off the movement script and asks the scene's GameManager to end the game.
 */
using UnityEngine;

public class playerCollition : MonoBehaviour
{
    public bool isDead;
    Rigidbody rb;
    Animator anim;
    CapsuleCollider col_size;
    public playerMovement movement;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        col_size = GetComponent<CapsuleCollider>();
        isDead = false;
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.collider.tag == "obstacle")
        {
            anim.SetBool("isDead", true);
            isDead = true;
            movement.enabled = false;
            FindObjectOfType<GameManager>().EndGame();
        }
    }
}
