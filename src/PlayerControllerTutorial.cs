using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial runner controller. Update reads ground, ceiling and input each frame; FixedUpdate
/// accelerates toward maxSpeed and counts down the dash cooldown.
/// </summary>
public class PlayerControllerTutorial : MonoBehaviour
{
    public Rigidbody2D rb;
    public Animator anim;
    public GameObject groundCheck;
    public LayerMask isWalkable;
    public GameObject canv;
    public GameObject slice;
    public Text coinText;
    public GameObject poweredUp;
    public GameObject coinCollect;
    public GameObject ceilingCheck;

    public int coins;
    public float jumpForce = 2500f;
    private bool doubleJump;
    private bool grounded;
    private bool diving;
    private bool wasGrounded;
    private bool dashing;
    public float maxSpeed = 30f;
    private bool canDash;
    private bool isTouchingCeiling;
    public float startDashTimer = 3f;
    [HideInInspector]
    public bool movingEnabled = true;
    private float velo;
    [HideInInspector]
    public float veloIncerement = 10f;
    private Vector3 lastPos;
    private float lastTapTime;
    private float tapSpeed = 0.2f;
    private bool powerjumping;
    [HideInInspector]
    public bool coinPoweredUp;
    public bool canPowerJump;
    public bool canDive;
    public bool canSlice;
    public bool ableToDash;
    public bool canJump;
    public bool canDblJump;

    public GameObject dashBtn;

    private bool dontPowerJump;
    private float dashTimer;
    /// <summary>
    /// canDash starts false, so the dash button stays hidden until FixedUpdate finds dashTimer at
    /// or below zero, which is already true on the first physics step.
    /// </summary>
    private void Awake()
    {
        canDash = false;
    }
    private void Start()
    {
        lastPos = transform.position;
        lastTapTime = 0f;
    }
    private void Update()
    {
        // The previous frame's grounded value is kept so that leaving the ground can be detected
        // below.
        wasGrounded = grounded;
        //Provjera da li je igrac na iletu
        Collider2D[] colliders = Physics2D.OverlapCircleAll(groundCheck.transform.position, 0.5f, isWalkable);
        if (colliders.Length > 0) 
        {
            Debug.Log("Touching ground");
            grounded = true;
            diving = false;
            anim.SetBool("Grounded", true);
        }
        else
        {
            Debug.Log("Not touching ground");
            grounded = false;
            anim.SetBool("Grounded", false);
        }
        //Setanje animacije skoka
        if (wasGrounded && !grounded || transform.position.y - lastPos.y > 0.2f)
        {
            anim.SetTrigger("Jump");
        }
        else
        {
            anim.ResetTrigger("Jump");
        }
        // The ceiling probe uses a 1 unit radius, twice the ground probe; while it hits, Jump does
        // nothing.
        Collider2D[] ceilingColliders = Physics2D.OverlapCircleAll(ceilingCheck.transform.position, 1f, isWalkable);
        if (ceilingColliders.Length > 0)
        {
            isTouchingCeiling = true;
        }
        else
        {
            isTouchingCeiling = false;
        }
        //Setanje animacije pada
        if (lastPos.y - transform.position.y > 0.2f)
        {
            anim.SetBool("Falling", true);
        }
        else
        {
            anim.SetBool("Falling", false);
        }

        // lastPos must be updated after both the jump and fall checks, since both compare against
        // the previous frame's position.
        lastPos = transform.position;
     
        //Ako je igrac u mogucnosti da se krece
        if (movingEnabled)
        {
            
            //Ako igrac povuce prst nadesno ili pritisne lijevi shift, a u mogucnosti je da dash-uje
            if (canv.GetComponent<Swipe>().SwipeRight || Input.GetKeyDown(KeyCode.LeftShift))
            {
                if (ableToDash)
                {
                    StartCoroutine(Dash());
                }
            }
            //Ako igrac povuce prst nanize ili pritisne lijevi control
            if (Input.GetKeyDown(KeyCode.LeftControl) || canv.GetComponent<Swipe>().SwipeDown)
            {
                Dive();
            }
                
        }
        // The coin label is rewritten every frame, even when the count did not change.
        coinText.text = coins.ToString();
        //Ako igrac moze dash-ovati a nema dash taster. Prikaze se taster
        if (canDash && !dashBtn.activeInHierarchy && ableToDash)
        {
            dashBtn.SetActive(true);
        }

        //Ako se igrac brze kreni od maxSpeed-a. Uspori se nazad na maxSpeed
        if (rb.velocity.x > maxSpeed && !dashing)
        {
            rb.velocity = new Vector2(maxSpeed, rb.velocity.y);
        }
        //Ako se igrac brze penje od maxSpeed-a. Uspori se nazad na maxSpeed
        if (rb.velocity.y > maxSpeed && !powerjumping)
        {
            rb.velocity = new Vector2(rb.velocity.x,maxSpeed);
        }
    }
    private void FixedUpdate()
    {
        
        //Ako je igrac u mogucnosti da se krete, kreni se polako ka maxSpeed-u
        if (movingEnabled)
        {
            //Ako igrac nije dostigao maxSpeed, povecaj ga
            if (rb.velocity.x < maxSpeed)
            {
                //Velo = brzina
                velo = rb.velocity.x;
                // Adds veloIncerement per physics step; with the default 10 and maxSpeed 30, a
                // standing player is at 30 after three steps, and a step can overshoot, for
                // example 25 becomes 35, until the else branch or Update clamps it.
                velo += veloIncerement;
                rb.velocity = new Vector3(velo, rb.velocity.y, 0f);
                anim.SetFloat("Velocity", velo);
            }
            //Ako igrac jeste dostigao maxSpeed smanji na maxSpeed
            else
            {
                if (!dashing)
                {
                    rb.velocity = new Vector3(maxSpeed, rb.velocity.y);
                }
               
            }
            // The vertical clamp runs again here because Update may not run between two physics
            // steps.
            if (rb.velocity.y > maxSpeed)
            {
                rb.velocity = new Vector3(rb.velocity.x, maxSpeed);
            }
        }
        //Ako neko vrijeme nije bio u moguncost da dash-uje. Smanji dash-Timer
        if (dashTimer > 0)
        {
            // Time.deltaTime inside FixedUpdate returns the fixed timestep, so this counts down in
            // seconds.
            dashTimer -= Time.deltaTime;
        }
        //Ako dash Timmer istekne omoguci igracu da dash-uje
        if (dashTimer <= 0 && !canDash)
        {
            canDash = true;
        }
    }
    //Skakanje i Duplo Skakanje
    public void Jump()
    {
        //Ako igrac nije dashuje, ne rolluje, i krece se skace ili duplo skace
        if (!diving && movingEnabled && !dashing && canJump && !isTouchingCeiling)
        {
            //Ako igrac nije na iletu moze da duplo skace ili powerjumpuje
            if (!grounded)
            {
                //Ako igrac ne powerjump-uje
                if (doubleJump && !powerjumping)
                {
                    //Ako igrac duplo skace i izmedu 2 tapa je manje vremena proslo od tapSpeed-a i igrac nije nakon dash-a i omoguceno mu je da powerjumpuje
                    if (Time.time - lastTapTime < tapSpeed && !dontPowerJump && canPowerJump)
                    {
                        //Power Jump

                        StartCoroutine(Powerjump());

                    }
                    //Ako igrac moze duplo skakati
                    else if(canDblJump)
                    {
                        //Duplo Skakanje

                        StartCoroutine(DblJump());
                        
                    }
                }
                
            }
            //Ako igrac krece sa grounda skace
            else
            {
                // Only a ground jump sets doubleJump, so one air action is allowed per takeoff.
                AudioManager.inst.Play("Jump");
                rb.AddForce(Vector2.up * jumpForce);
                doubleJump = true;
                lastTapTime = Time.time;
            }

        }
    }
    /// <summary>
    /// Dive only works in the air; it halves forward speed and pushes down with twice jumpForce.
    /// </summary>
    public void Dive()
    {
        //Ako igrac nije na iletu on moze diveat
        if (!grounded && canDive)
        {
            //Diving sa trenutnom visinom
            AudioManager.inst.Play("Dive");
            rb.velocity = new Vector3(rb.velocity.x/2, rb.velocity.y);
            rb.AddForce(Vector3.down * jumpForce * 2);
            diving = true;
        }
    }

    /// <summary>
    /// Double jump after a 0.1 s delay; a dive started during that delay cancels it.
    /// </summary>
    public IEnumerator DblJump()
    {
        // Cleared at once, so a second tap in the delay starts no second flip.
        doubleJump = false;
        yield return new WaitForSeconds(0.1f);
        if (!diving)
        {
            anim.SetTrigger("Flip");
            AudioManager.inst.Play("DoubleJump");
            // Vertical speed is zeroed first so the second jump has the same height whether the
            // player was rising or falling.
            rb.velocity = new Vector2(rb.velocity.x, 0);
            rb.AddForce(Vector2.up * jumpForce);
            dontPowerJump = false;
        }
    }

    /// <summary>
    /// Dash is a coroutine, but if canDash is false it ends at once without effect.
    /// </summary>
    public IEnumerator Dash()
    {
        //Moze igrac dash-ovati dash je moguc samo ako je omogucen
        if (canDash)
        {
            AudioManager.inst.Play("Dash");
            canDash = false;
            //Sakrij dash taster
            dashBtn.SetActive(false);
            // Starts the cooldown; with the default startDashTimer 3, the button comes back about
            // 3 seconds later.
            dashTimer = startDashTimer;
            //Setanje animacije dash-a
            anim.SetTrigger("Dash");
            //Setanje dashing boola da bolje radi logika
            dashing = true;
            poweredUp.SetActive(true);
            //Resetovanja brzine na 0 i guranje nadesno
            rb.velocity = Vector2.zero;
            rb.AddForce(Vector3.right * jumpForce * 4);

            yield return new WaitForSeconds(0.3f);

            // When coinPoweredUp is set, the poweredUp object stays active and speed is not reset
            // after the dash.
            if (!coinPoweredUp)
            {
                rb.velocity = new Vector3(maxSpeed, rb.velocity.y);
                poweredUp.SetActive(false);
            }
            dashing = false;

        }
    }

    /// <summary>
    /// Slice only enables the slice object; its animation events play the sound and turn it off
    /// again.
    /// </summary>
    public void Slice()
    {
        //Ako igrac moze rezati i nije u stanju ostalih skillova (Power Jumping, Diving)
        if (movingEnabled && !powerjumping && !diving && canSlice)
        {
            //Prikazi animaciju rezanja
            slice.SetActive(true);
        }
    }

    /// <summary>
    /// Power jump after a 0.05 s delay; a dive started in that delay cancels it.
    /// </summary>
    public IEnumerator Powerjump()
    {
        yield return new WaitForSeconds(0.05f);
        if (!diving)
        {
            //Setanje animacije powerjumping-a
            anim.SetTrigger("Powerjump");
            AudioManager.inst.Play("Leap");
            //Da se animacija igra samo jednom
            powerjumping = true;
            //Da igrac ne moze da Dublo skace dok powerjumpuje
            doubleJump = false;
            //Reset velocity na pola x-a i y=0
            rb.velocity = new Vector3(rb.velocity.x/2, 0);
            // movingEnabled is turned off for 0.3 s so FixedUpdate neither accelerates nor clamps
            // the jump and dash and dive input are ignored.
            movingEnabled = false;
            rb.AddForce(transform.up * jumpForce*1.5f);

            yield return new WaitForSeconds(0.3f);

            movingEnabled = true;
            // When the leap ends, upward speed is set to exactly maxSpeed.
            rb.velocity = new Vector3(rb.velocity.x, maxSpeed);
            powerjumping = false;
        }
    }

    //Skupljanje coina
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Coin")
        {
            //Dodaj coin
            coins++;
            
            // The collect effect is parented to the player, one unit further along z.
            Instantiate(coinCollect, transform.position + new Vector3(0, 0, 1), Quaternion.identity, transform); 
            Destroy(collision.gameObject);
            
            
        }
    }

    //Metoda da provjeri da li je igrac na grounded i da ispita da se inenakim situacijama da li igrac moze da radi odredjenu logiku 
    public bool GetGrounded()
    {
        return grounded;
    }
}
