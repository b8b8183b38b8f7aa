/*
 * Drives an auto-running 2D character: each physics step pushes horizontal speed up toward a cap,
 * while each frame probes ground and ceiling with overlap circles, feeds animator flags, and turns
 * keys or swipes from a Swipe component on the canvas into jump, dive and dash. Jump, DblJump and
 * Powerjump are chained through the doubleJump and lastTapTime fields: a grounded jump arms the
 * air jump, and the timing of the next tap picks a power jump or a flip. Dash sets dashing and
 * Powerjump sets powerjumping and turns moving off, so the speed clamps in Update and FixedUpdate
 * let their velocities through. Coins are counted on trigger contact and shown every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public float jumpForce = 2500;
    public float maxSpeed = 30;
	public float powerJumpForce = 100;
	public float startDashTimer = 3;
	[HideInInspector]
	public bool movingEnabled = true;

	public Rigidbody2D rb;
    public Animator anim;

    bool doubleJump;
    bool grounded;
    bool diving;
    bool wasGrounded;
    public GameObject groundCheck;
    public LayerMask isWalkable;
    bool dashing;
    bool canDash;
    bool isTouchingCeiling;

    float velo;

    float lastTapTime;
    Vector3 lastPos;

    public int coins;
    
    [HideInInspector]
    public bool coinPoweredUp;

    float tapSpeed = 0.3f;
    bool powerjumping;

    [HideInInspector] public float powerUpCount;

    public GameObject canv;
    public GameObject slice;
    public Text coinText;

    public GameObject poweredUp;

    GameObject dashBtn;

	public GameObject coinCollect;

    public GameObject ceilingCheck;

    bool dontPowerJump;

    [HideInInspector] public float veloIncerement = 10;

    float dashTimer;

    private void Awake()
    {
        dashBtn = GameObject.FindGameObjectWithTag("Dash");
        canDash = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        lastPos = transform.position;
        lastTapTime = 0;
    }

    void Update()
    {
        // Last frame's state is kept so the takeoff and landing edges below can be detected.
        wasGrounded = grounded;

        Collider2D[] groundCollision = Physics2D.OverlapCircleAll(groundCheck.transform.position, 0.5f, isWalkable);
        if (groundCollision.Length > 0)
        {
            grounded = true;
            diving = false;
            anim.SetBool("Grounded", true);
        }
        else
        {
            grounded = false;
            anim.SetBool("Grounded", false);
        }

        // Jump fires on leaving the ground or when the body rose more than 0.2 units since last
        // frame; otherwise the trigger is reset so it cannot stay set and play later.
        if (wasGrounded && !grounded || transform.position.y - lastPos.y > 0.2f)
        {
            anim.SetTrigger("Jump");
        }
        else
        {
            anim.ResetTrigger("Jump");
        }

		// Landing clears an unused air jump, so walking off a ledge afterwards grants no air jump.
		if (!wasGrounded && grounded && doubleJump)
		{
            doubleJump = false;
		}

        Collider2D[] ceilingCollision = Physics2D.OverlapCircleAll(ceilingCheck.transform.position, 1f, isWalkable);
        if (ceilingCollision.Length > 0)
        {
            isTouchingCeiling = true;
        }
        else
        {
            isTouchingCeiling = false;
        }

        // Falling is set when the body dropped more than 0.2 units since the previous frame;
        // lastPos is updated only after both position comparisons.
        if (lastPos.y - transform.position.y > 0.2f)
        {
            anim.SetBool("Falling", true);
        }
        else
        {
            anim.SetBool("Falling", false);
        }
        lastPos = transform.position;

		if (movingEnabled)
		{
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Jump();
            }
            if (Input.GetKeyDown(KeyCode.LeftControl) || canv.GetComponent<Swipe>().SwipeDown)
            {
                Dive();
            }
            if (canv.GetComponent<Swipe>().SwipeRight || Input.GetKeyDown(KeyCode.LeftShift))
            {
                StartCoroutine(Dash());
            }
        }

        coinText.text = coins.ToString();

        // Shows the dash button again once FixedUpdate has ended the cooldown.
        if (canDash && dashBtn.activeInHierarchy == false)
        {
            dashBtn.SetActive(true);
        }

        /* Clamp Max Speed */
        if (rb.velocity.x > maxSpeed && dashing == false)
        {
            rb.velocity = new Vector2(maxSpeed, rb.velocity.y);
        }

        if (rb.velocity.y > maxSpeed && !powerjumping)
        {
            rb.velocity = new Vector2(rb.velocity.x, maxSpeed);
        }
    }

    private void FixedUpdate()
    {
        if (movingEnabled)
        {
            // Example: at x velocity 25 with veloIncerement 10 and maxSpeed 30, velocity becomes
            // 35 this step, and Update then clamps it to 30 unless dashing.
            if (rb.velocity.x < maxSpeed)
            {
                velo = rb.velocity.x;
                velo += veloIncerement;
                rb.velocity = new Vector3(velo, rb.velocity.y, 0);
                anim.SetFloat("Velocity", velo);
            }
            else  if (!dashing)
            {
                rb.velocity = new Vector3(maxSpeed, rb.velocity.y);
            }

            if (rb.velocity.y > maxSpeed)
            {
                rb.velocity = new Vector3(rb.velocity.x, maxSpeed);
            }
        }

        // Counts down the cooldown that Dash sets to startDashTimer; inside FixedUpdate,
        // Time.deltaTime returns the fixed step length.
        if (dashTimer > 0)
        {
            dashTimer -= Time.deltaTime;
        }
        if (dashTimer <= 0 && !canDash)
        {
            canDash = true;
        }
    }

    public void Jump()
    {
        if (!diving && movingEnabled && !dashing && !isTouchingCeiling)
        {
            // In the air, a press acts only if a grounded jump armed doubleJump; a press within
            // tapSpeed (0.3 s) of that jump starts the power jump, a later one the flip.
            if (!grounded && !canv.GetComponent<Swipe>().SwipeDown)
            {
				if (doubleJump && !powerjumping)
				{
					if (Time.time - lastTapTime < tapSpeed && !dontPowerJump)
					{
                        StartCoroutine(Powerjump());
                    }
					else
					{
                        StartCoroutine(DblJump());
                    }
				}
            }
            else
            {
                // Reached when grounded, or in the air while the Swipe reports a down swipe; the
                // tap time recorded here opens the power-jump window.
                AudioManager.inst.Play("Jump");
                rb.AddForce((Vector2.up * jumpForce));
                doubleJump = true;
                lastTapTime = Time.time;
                
            }
        }
    }

    public void Dive()
	{
        if (!grounded)
        {
            AudioManager.inst.Play("Dive");
            // Horizontal speed is halved and a downward force of 1.5 times jumpForce applied;
            // diving blocks jumps until Update finds ground again.
            rb.velocity = new Vector3(rb.velocity.x / 2, rb.velocity.y);
            rb.AddForce(Vector3.down * jumpForce * 1.5f);
            diving = true;
        }
    }
    
    public IEnumerator DblJump()
	{
        // Cleared at once, so a second tap in the delay starts no second flip.
        doubleJump = false;
        yield return new WaitForSeconds(0.1f);
        if (!diving)
        {
            anim.SetTrigger("Flip");
            AudioManager.inst.Play("DoubleJump");
            // Vertical speed is zeroed first so the flip gives the same lift whether rising or
            // falling.
            rb.velocity = new Vector2(rb.velocity.x, 0);
            rb.AddForce((Vector2.up * jumpForce));
            dontPowerJump = false;
        }
    }

    /// <summary>
    /// Zeroes velocity, then applies a rightward force of three times jumpForce; after 0.3 s the
    /// speed is reset to maxSpeed and the effect hidden unless coinPoweredUp keeps it. The cooldown
    /// starts here and FixedUpdate ends it.
    /// </summary>
    public IEnumerator Dash()
    {
        if (canDash)
        {
            AudioManager.inst.Play("Dash");
            canDash = false;
            dashBtn.SetActive(false);
            dashTimer = startDashTimer;

            anim.SetTrigger("Dash");

            dashing = true;
            poweredUp.SetActive(true);

            rb.velocity = Vector2.zero;

            rb.AddForce(Vector3.right * jumpForce * 3, ForceMode2D.Force);

            yield return new WaitForSeconds(0.3f);

            if (!coinPoweredUp)
            {
                rb.velocity = new Vector3(maxSpeed, rb.velocity.y);
                poweredUp.SetActive(false);
            }

            dashing = false;
        }
    }
    public void Slice()
    {
        if (movingEnabled && !powerjumping && !diving)
        {
            slice.SetActive(true);
        }
    }

    /// <summary>
    /// After 0.05 s, vertical speed is set directly to powerJumpForce and moving is off for 0.3 s,
    /// skipping input and the FixedUpdate push and clamps; afterwards vertical speed is set to
    /// maxSpeed.
    /// </summary>
    public IEnumerator Powerjump()
	{
        yield return new WaitForSeconds(0.05f);
        if (!diving && !isTouchingCeiling)
        {
            anim.SetTrigger("Powerjump");
            AudioManager.inst.Play("Leap");
            powerjumping = true;
            doubleJump = false;

            rb.velocity = new Vector3(rb.velocity.x / 2, powerJumpForce);

            movingEnabled = false;

            yield return new WaitForSeconds(0.3f);

            movingEnabled = true;
            rb.velocity = new Vector3(rb.velocity.x, maxSpeed);


            powerjumping = false;
        }
    }

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Coin")
		{
            coins++;
            // The collect effect is parented to the player and placed one unit further along z.
            Instantiate(coinCollect, transform.position + new Vector3(0, 0, 1), Quaternion.identity, transform);
            Destroy(collision.gameObject);
		}
	}

	public bool GetGrounded()
	{
        return grounded;
	}
}
