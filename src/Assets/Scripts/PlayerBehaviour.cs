/*
 * Drives the player's rigidbody as an automatic runner. FixedUpdate pushes the body toward −x
 * while it is grounded and slower than Speed. When x drops to frontier, FixedUpdate shifts the
 * body +200 in x. Update triggers a jump on any key or touch, but only when grounded, running and
 * not paused, and never for input in the pause-button corner. Collision callbacks switch between
 * the running and falling states, and a head-on hit bounces the player upward. Start increments
 * two per-colour attempt counters in PlayerPrefs. Every animation state name is the colour prefix
 * plus a suffix.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour {

    private World world;
    private Vector3 movementVector = new Vector3(-10f, 0f, 0f);

    private bool isRunning;
	/// <summary>
	/// Prefix shared by PlayerPrefs keys and Animator state names; it defaults to "Vert".
	/// </summary>
	private string playerCouleur;

    public float Speed = 50f;
    public float jumpForce = 300f;
    public float colisionJumpFoce = 150f;

    private Animator animator;
    

    private InGameSound soundManager;
	private BabelCamera babelCamera;

	/// <summary>
	/// Once x reaches this value, the body is moved +200 in x.
	/// </summary>
	private float frontier = 700f;
            
	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.HasKey ("playerCouleur"))
		{
			playerCouleur = PlayerPrefs.GetString ("playerCouleur");
		}
		else
		{
			playerCouleur = "Vert";
		}

		// Both counters rise by one each time this component starts, so each scene load counts as
		// one try.
		if (PlayerPrefs.HasKey (playerCouleur+"totalTry"))
		{
			PlayerPrefs.SetInt (playerCouleur+"totalTry", PlayerPrefs.GetInt (playerCouleur+"totalTry") + 1);
		}
		else
		{
			PlayerPrefs.SetInt (playerCouleur+"totalTry", 1);
		}	

		if (PlayerPrefs.HasKey (playerCouleur+"tryWaitingToPostOnline"))
		{
			PlayerPrefs.SetInt (playerCouleur+"tryWaitingToPostOnline", PlayerPrefs.GetInt (playerCouleur+"tryWaitingToPostOnline") + 1);
		}
		else
		{
			PlayerPrefs.SetInt (playerCouleur+"tryWaitingToPostOnline", 1);
		}

		
		world = GameObject.Find("World").GetComponent<World>();
		isRunning = false;

		animator = GameObject.Find ("SpriteGO").GetComponent<Animator> ();
		soundManager = GameObject.Find ("Camera").GetComponent<InGameSound> ();
		babelCamera = GameObject.Find ("Camera").GetComponent<BabelCamera> ();

		animator.Play (playerCouleur+"_Tombe");
		
    }

    // Update is called once per frame
    void Update () 
	{

        // Mouse coordinates have their origin at the bottom-left, so this corner covers
        // PauseMenu's toggle button. The check runs for keyboard input too, whenever the pointer
        // rests there.
        if (Input.mousePosition.x > 0.85f * Screen.width)
        {
            if (Input.mousePosition.y > 0.73f * Screen.height)
            {
                return;
            }
        }

        // anyKey reports keys being held, so holding a key jumps again on the first frame running
        // is restored after landing.
        if (Input.anyKey || Input.touchCount > 0)
        {
            if (isGrounded() == true && isRunning == true && PauseMenu.isPause == false)
            {
				Jump();
            }
        }
    }

    void FixedUpdate()
    {
		// Worked example: at x = 700 the body moves to x = 900.
		if (gameObject.transform.position.x <= frontier)
		{
			gameObject.transform.position += new Vector3(200f, 0f, 0f);
		}
		if (isGrounded () == true)
		{
			// The magnitude includes vertical speed, so a fast fall also stops the −5 impulse
			// applied each physics step.
			if (GetComponent<Rigidbody>().velocity.magnitude < Speed)            
				gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(-5f, 0f, 0f), ForceMode.Impulse);
		}
		else if (isRunning == true)
		{
			// Leaving the ground while running switches to the fall animation once; clearing
			// isRunning stops this branch from repeating.
			animator.Play (playerCouleur+"_Tombe");
			isRunning = false;
		}
    }

    void OnCollisionEnter(Collision laCollision)
    {
        // A contact normal with an upward component counts as landing on a top surface. The
        // landing sound plays only when the impact speed in y is at least 1.
        if (laCollision.contacts[0].normal.y >= 0.01f)
        {
			animator.Play (playerCouleur+"_Course");
            isRunning = true;
			if (laCollision.relativeVelocity.y >= 1f)
			{
				soundManager.PlayLanding();
			}
            return;
        }

		// A normal pointing mostly toward +x means the player ran into an obstacle face while
		// moving toward −x.
		if (laCollision.contacts[0].normal.x >= 0.8f && isRunning == true)
        {
            FrontCollision();
            return;
        }

        // Fallback for other contacts: the player resumes running if the ground ray hits.
        if (isRunning == false && isGrounded() == true)
        {
			animator.Play (playerCouleur+"_Course");
			isRunning = true;
            if (laCollision.relativeVelocity.y >= 1f)
            {
                soundManager.PlayLanding();
            }
            return;
        }
    }
    // Run consequences of player jump
    private void Jump ()
    {
		// No extra impulse is added while the body is already rising at 40 or faster.
		if (transform.GetComponent<Rigidbody>().velocity.y >= 40f)
		{
			return;
		}
        gameObject.GetComponent<Rigidbody>().AddForce(0f, jumpForce, 0f, ForceMode.Impulse);
        PlayRandomJumpAnimation();
        soundManager.PlayJump();
        isRunning = false;
    }

    // Run consequences of front collision
    private void FrontCollision()
    {
		animator.Play (playerCouleur+"_Saut_Normal");
        gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0f, jumpForce, 0f), ForceMode.Impulse);
        soundManager.PlayFrontCollision();
        isRunning = false;
    }

    

    // Check if player is grounded
    private bool isGrounded()
    {
        // A 6-unit ray straight down from the transform's position; a hit on any collider counts
        // as ground.
        if (Physics.Raycast(gameObject.transform.position, new Vector3(0f, -1f, 0f), 6.0f))
            return true;
        return false;
    }



    // Play a random jump animation
    private void PlayRandomJumpAnimation()
    {
        // The integer overload excludes its maximum, so this yields 1 to 8 and each of the eight
        // cases is equally likely.
        int randomAnimation = Random.Range(1, 9);
        switch (randomAnimation)
        {
            case 1:
				animator.Play (playerCouleur+"_Saut_360_Droite");
                break;
            case 2:
				animator.Play (playerCouleur+"_Saut_360_Droite_Chandelle");
                break;
            case 3:
				animator.Play (playerCouleur+"_Saut_360_Gauche");
                break;
            case 4:
				animator.Play (playerCouleur+"_Saut_360_Gauche_Chandelle");
                break;
            case 5:
				animator.Play (playerCouleur+"_Saut_Back");
                break;
            case 6:
				animator.Play (playerCouleur+"_Saut_Chandelle");
                break;
            case 7:
				animator.Play (playerCouleur+"_Saut_Front");
                break;
            case 8:
				animator.Play (playerCouleur+"_Saut_Normal");
                break;
        }
    }
}
