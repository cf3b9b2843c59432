/*
 * Drives a 2D player: running with sprite flipping, jumping off Platform colliders, climbing on
 * Climbing colliders, a double-tap dash, and attacks whose sound depends on which character
 * SwitchPlayers reports as active. Update runs walk, jump, climb, dash and attack in that order,
 * so later steps overwrite velocity set by earlier ones. The dash shares state between steps:
 * buttonPressed arms it, direction holds its side, dashTime counts down, and alreadyDashed blocks
 * a new dash for one second. The OnClick_ methods let UI buttons trigger jump, dash and attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    Rigidbody2D rb;
    SpriteRenderer sr;
    Animator playerAnim;
    CapsuleCollider2D myCapsuleCollider2d;
    /// <summary>
    /// The normal gravity, read in Start and restored whenever the player is off a ladder.
    /// </summary>
    float gravityScaleAtStart;
    /// <summary>
    /// Seconds left in the current dash; set back to startDashTime when the dash ends.
    /// </summary>
    float dashTime;


    [SerializeField] float playerSpeed = 5f;
    [SerializeField] float playerJumpForce = 2f;
    [SerializeField] float climbSpeed = 5f;
    [SerializeField] float dashSpeed = 5f;
    [SerializeField] float startDashTime;
    /// <summary>
    /// Dash state: 0 none, 1 left, 2 right.
    /// </summary>
    int direction;
    bool alreadyDashed = false;
    /// <summary>
    /// Becomes true 0.1 s after an A or D press; a second press while it is true starts a dash.
    /// </summary>
    public bool buttonPressed = false;
    [SerializeField] ParticleSystem dustTrail;
    [SerializeField] GameObject arrowProj;
    [SerializeField] Transform shotPos;
    public Joystick joystick;
        
    AudioManager audioManager;
    SwitchPlayers switchPlayers;

    void Awake(){
    }


    // Start is called before the first frame update
    void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        switchPlayers = FindObjectOfType<SwitchPlayers>();
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        playerAnim = GetComponent<Animator>();
        myCapsuleCollider2d = GetComponent<CapsuleCollider2D>();

        gravityScaleAtStart = rb.gravityScale;
        dashTime = startDashTime;
    }

    // Update is called once per frame
    void Update()
    {
        PlayerWalk();
        PlayerJump();
        ClimbLadder();
        PlayerDash();
        PlayerAttack();

    }

    void PlayerWalk(){
        // GetAxis can return in-between values and speed scales with it: at 0.5 with playerSpeed 5
        // the player moves 2.5 units per second.
        float playerMovementX = Input.GetAxis("Horizontal");
        float playerMovementY = Input.GetAxisRaw("Vertical");
        rb.velocity = new Vector2(playerSpeed * playerMovementX, rb.velocity.y);
        
        if(playerMovementX > 0){
            playerFlip(false);
            playerAnim.SetBool("isRunning", true);
        }else if(playerMovementX < 0){
            playerFlip(true);
            playerAnim.SetBool("isRunning", true);
        }else{
            playerAnim.SetBool("isRunning", false);
        }

        // A new A or D press arms the dash 0.1 s later. On frames with no such press, input within
        // ±0.009 clears it, so a double tap only dashes if the second press comes before the axis
        // falls back to near zero.
        if(Input.GetKeyDown(KeyCode.A)){
            StartCoroutine(ResetButtonPressedAndDashAnim());
        }else if(Input.GetKeyDown(KeyCode.D)){
            StartCoroutine(ResetButtonPressedAndDashAnim());
        }else if (Mathf.Abs(playerMovementX) <= 0.009f){
            buttonPressed = false;
        }
    }

    private void playerFlip(bool facingLeft){
        // On a ladder the facing is left unchanged; otherwise the x scale is set to -2 for left or
        // 2 for right.
        if(!myCapsuleCollider2d.IsTouchingLayers(LayerMask.GetMask("Climbing"))){
            // PlayerJump runs later in the same Update and sets this back to true whenever the
            // player is not on a Platform.
            playerAnim.SetBool("isJumping", false);
            if (facingLeft){
                transform.localScale = new Vector2(-2f, 2f);
            }else if (!facingLeft){
                transform.localScale = new Vector2(2f, 2f);
            }
        }
    }

    void PlayerJump(){
        // Not touching a Platform counts as airborne: the jump animation stays on and the method
        // returns before checking Space, so there is no mid-air jump.
        if(!myCapsuleCollider2d.IsTouchingLayers(LayerMask.GetMask("Platform"))){
            playerAnim.SetBool("isJumping", true);
            return;
        }else if(myCapsuleCollider2d.IsTouchingLayers(LayerMask.GetMask("Platform"))){
            playerAnim.SetBool("isJumping", false);
        }
        if(Input.GetKeyDown(KeyCode.Space)){
            // Replaces only the vertical speed, so jump height depends on playerJumpForce and not
            // on the current fall, while PlayerWalk's horizontal speed is kept.
            rb.velocity = new Vector2(rb.velocity.x, playerJumpForce);
            playerAnim.SetBool("isJumping", true);
            audioManager.Play("PlayerJump");
        }
        
        
    }

    /// <summary>
    /// Button version of PlayerJump with the same grounded check; it jumps as soon as the player is
    /// grounded and plays no sound.
    /// </summary>
    public void OnClick_PlayerJump(){

        if(!myCapsuleCollider2d.IsTouchingLayers(LayerMask.GetMask("Platform"))){
            playerAnim.SetBool("isJumping", true);
            return;
        }else if(myCapsuleCollider2d.IsTouchingLayers(LayerMask.GetMask("Platform"))){
            playerAnim.SetBool("isJumping", false);
        }
            rb.velocity = new Vector2(rb.velocity.x, playerJumpForce);
            playerAnim.SetBool("isJumping", true);
    }

    void ClimbLadder(){
        // Off a ladder, the starting gravity is restored every frame and the climbing animation
        // stops.
        if(!myCapsuleCollider2d.IsTouchingLayers(LayerMask.GetMask("Climbing"))){
            rb.gravityScale = gravityScaleAtStart;
            playerAnim.SetBool("isClimbing", false);
            return;
        }else if(myCapsuleCollider2d.IsTouchingLayers(LayerMask.GetMask("Climbing"))){
            playerAnim.SetBool("isJumping", false);
            playerAnim.SetBool("isRunning", false);
        }

        // Key input gives exactly -1, 0 or 1, so the climb speed is ±climbSpeed. With gravity at
        // zero, the player hangs still when there is no input. Because this runs after PlayerJump,
        // it overwrites any jump speed while on a ladder.
        float playerHeightMoving = Input.GetAxisRaw("Vertical");
        rb.velocity = new Vector2(rb.velocity.x, playerHeightMoving * climbSpeed);
        rb.gravityScale = 0f;
        if(Mathf.Abs(playerHeightMoving) > 0f){
            playerAnim.SetBool("isClimbing", true);
            playerAnim.SetBool("isRunning", false);
        }else if (playerHeightMoving == 0f){
            playerAnim.SetBool("isClimbing", false);
        }
           
    }

    void PlayerDash(){
        // When no dash is active, A or D starts one only if buttonPressed is already set by an
        // earlier press and the one-second lockout has ended.
        if(direction == 0){
            if (Input.GetKeyDown(KeyCode.A) && buttonPressed && !alreadyDashed){
                alreadyDashed = true;
                StartCoroutine(ResetDashing());
                direction = 1;
            }else if(Input.GetKeyDown(KeyCode.D) && buttonPressed && !alreadyDashed){
                alreadyDashed = true;
                StartCoroutine(ResetDashing());
                direction = 2;
            }
        }else {
            // The countdown uses frame time, so startDashTime 0.2 at 60 fps lasts about 12 frames.
            // The dash then ends: velocity is zeroed, the arm is cleared, and the branches below
            // are skipped.
            if(dashTime <= 0){
                direction = 0;
                dashTime = startDashTime;
                rb.velocity = Vector2.zero;
                buttonPressed = false;
                playerAnim.SetBool("isDashing", false);
            }else{
                dashTime -= Time.deltaTime;
            }
            // Each active frame sets the whole velocity to dashSpeed sideways with zero vertical
            // speed, overriding walking and jumping.
            if(direction == 1){
                playerAnim.SetBool("isDashing", true);
                rb.velocity = Vector2.left * dashSpeed;
                dustTrail.Play();
            }else if (direction == 2){
                playerAnim.SetBool("isDashing", true);
                rb.velocity = Vector2.right * dashSpeed;
                dustTrail.Play();
            }
            
        }
    }

    /// <summary>
    /// Button version: the side comes from the current horizontal axis instead of a double tap, and
    /// buttonPressed is not needed; an axis of exactly zero does nothing. Once started, the dash is
    /// driven each frame by PlayerDash, and each further click during it also takes one frame's
    /// time off dashTime.
    /// </summary>
    public void OnClick_PlayerDash(){
        float playerMovementX = Input.GetAxis("Horizontal");
        Debug.Log("Dash button pushed");

        if (direction == 0){
            if(playerMovementX < 0){
                if(!alreadyDashed){
                    alreadyDashed = true;
                    StartCoroutine(ResetDashing());
                    direction = 1;
                }
            }else if(playerMovementX > 0 && !alreadyDashed){
                alreadyDashed = true;
                StartCoroutine(ResetDashing());
                direction = 2;
            }
        }else {
            if(dashTime <= 0){
                direction = 0;
                dashTime = startDashTime;
                rb.velocity = Vector2.zero;
                buttonPressed = false;
                playerAnim.SetBool("isDashing", false);
            }else{
                dashTime -= Time.deltaTime;
            }
            if(direction == 1){
                playerAnim.SetBool("isDashing", true);
                rb.velocity = Vector2.left * dashSpeed;
                dustTrail.Play();
            }else if (direction == 2){
                playerAnim.SetBool("isDashing", true);
                rb.velocity = Vector2.right * dashSpeed;
                dustTrail.Play();
            }
            
        }
    }
        /// <summary>
        /// Several presses start overlapping coroutines that each set the same values.
        /// </summary>
        IEnumerator ResetButtonPressedAndDashAnim()
    {
        yield return new WaitForSeconds(0.1f);
        buttonPressed = true;
        playerAnim.SetBool("isDashing", false);
    }

    IEnumerator ResetDashing()
    {
        yield return new WaitForSeconds(1f);
        alreadyDashed = false;
    }

    void PlayerAttack(){

        if(Input.GetKeyDown(KeyCode.Z)){
            playerAnim.SetTrigger("isAttacking");
            // Melee sound for MAIN and arrow sound for SECOND; any other value only triggers the
            // animation.
            switch(switchPlayers.whichPlayerIsOn){
                case (int)eSwitchPlayers.MAIN:
                    audioManager.Play("MeleeAttack");
                    break;
                case (int)eSwitchPlayers.SECOND:
                    audioManager.Play("ArrowSound");
                    Debug.Log("Second player");
                    break;


            }
        }
    }

    public void OnClick_PlayerAttack(){
        playerAnim.SetTrigger("isAttacking");
            switch(switchPlayers.whichPlayerIsOn){
                case (int)eSwitchPlayers.MAIN:
                    audioManager.Play("MeleeAttack");
                    break;
                case (int)eSwitchPlayers.SECOND:
                    audioManager.Play("ArrowSound");
                    Debug.Log("Second player");
                    break;
            }
    }

    void InstantiateArrowUsingEvent(){
        // The arrow gets identity rotation, whichever way the player faces.
        Instantiate(arrowProj, shotPos.position, Quaternion.identity);
    }

    public void PlayFootStepSounds(){
        audioManager.Play("PlayerFootSteps");
    }

    public void PlayDashSound(){
        audioManager.Play("PlayerDash");
    }
}
