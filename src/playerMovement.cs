using UnityEngine;
using UnityEngine.EventSystems;

public class playerMovement : MonoBehaviour
{
    public float forwardForce = 500f;
    public float sideForce = 400f;
    public float upForce = 300f;
    public float downForce = 100f;

    Vector3 fp;
    Vector3 lp;
    float dragDistance;

    public bool isGrounded;
    Rigidbody rb;
    Animator anim;
    CapsuleCollider col_size;

    public int c;
    public int d;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        col_size = GetComponent<CapsuleCollider>();
        isGrounded = true;
        // Swipe threshold is 5% of screen height, e.g. 54 pixels at 1080. Integer arithmetic
        // truncates it.
        dragDistance = Screen.height * 5 /100;
    }

    void FixedUpdate()
    {
        // Holding in the outer quarter of the screen steers; the middle half does nothing.
        if(Input.GetMouseButton(0))
        {
            if(Input.mousePosition.x > Screen.width - (Screen.width / 4))
            {
                rb.AddForce(sideForce, 0f, 0f);
            }
            else if(Input.mousePosition.x < Screen.width / 4)
            {
                rb.AddForce(-sideForce, 0f, 0f);
            }
        }

        // c counts fixed steps left in a slide; the collider stays short until it reaches zero.
        if(c>0)
        {
            c--;
        }
        // Forward force applies every fixed step, so the player speeds up until drag or collisions
        // hold it back.
        rb.AddForce(0f, 0f, forwardForce);

        if (Input.GetKey("d"))
        {
            rb.AddForce(sideForce, 0f, 0f);
        }

        if (Input.GetKey("a"))
        {
            rb.AddForce(-sideForce, 0f, 0f);
        }

        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        // GetKey repeats while held, but isGrounded allows one jump until the next collision.
        if (Input.GetKey("w") && isGrounded) 
        {
            anim.SetBool("isJump", true);
            isGrounded = false;
            rb.AddForce(0f, upForce, 0f);
        }

        if (Input.GetKey("s"))
        {
            // Holding s keeps resetting the counter, so the slide lasts while held plus 70 steps.
            c = 70;
            anim.SetBool("isSlide", true);
            col_size.height = 0.45f;
            col_size.center = new Vector3(0f, 0.2f, 0f);
            if (!isGrounded)
            {
                rb.AddForce(0f, -downForce, 0f);
            }
        }
        else if (c == 0)
        {
            col_size.height = 1.5f;
            col_size.center = new Vector3(0f, 0.5f, 0f);
        }

        // Dropping below -0.5 counts as falling off and ends the run; it is checked every fixed
        // step.
        if (rb.position.y < -.5f)
        {
            FindObjectOfType<GameManager>().EndGame();
        }
    }

    // Touch phases hold for one frame, so they are read every frame, not only on fixed steps.
    void Update()
    {
        if (Input.touchCount == 1) // user is touching the screen with a single touch
        {
            Touch touch = Input.GetTouch(0); // get the touch
            if (touch.phase == TouchPhase.Began) //check for the first touch
            {
                fp = touch.position;
                lp = touch.position;
            }
            else if (touch.phase == TouchPhase.Moved) // update the last position based on where they moved
            {
                lp = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended) //check if the finger is removed from the screen
            {
                lp = touch.position;  //last touch position

                //Check if drag distance is greater than 5% of the screen height
                if (Mathf.Abs(lp.y - fp.y) > dragDistance)    {
                    if (lp.y>fp.y && isGrounded)  //If the movement was up
                    {   //Up swipe
                        anim.SetBool("isJump", true);
                        isGrounded = false;
                        rb.AddForce(0f, upForce, 0f);
                    }
                    else if(lp.y<fp.y) //If the movement was down
                    {
                        //Down swipe
                        c = 70;
                        anim.SetBool("isSlide", true);
                        // Shortens and lowers the capsule so the player fits under obstacles while
                        // sliding.
                        col_size.height = 0.45f;
                        col_size.center = new Vector3(0f, 0.2f, 0f);
                        // In the air, a down swipe pushes the player toward the ground.
                        if (!isGrounded)
                        {
                            rb.AddForce(0f, -downForce, 0f);
                        }
                    }
                    else if(c==0)
                    {
                        col_size.height = 1.5f;
                        col_size.center = new Vector3(0f, 0.5f, 0f);
                    }
                    else             
                    {
                        Debug.Log("Tap");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any collision counts as landing, including side hits, and clears the jump and slide
    /// animations.
    /// </summary>
    void OnCollisionEnter()
    {
        isGrounded = true;
        anim.SetBool("isJump", false);
        anim.SetBool("isSlide", false);
    }
}
