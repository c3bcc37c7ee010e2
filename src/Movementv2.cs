using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Horizontal motion is a hand-made velocity applied with Translate; the Rigidbody only handles
/// jumping and gravity.
/// </summary>
public class Movementv2 : MonoBehaviour
{
	
	public KeyCode m_JumpKey;
	public KeyCode m_LeftKey;
	public KeyCode m_RightKey;
	private Vector3 m_Velocity;
	
	public float m_JumpForce; 
	public float m_MaxSpeed;
	public float m_TimeToMaxSpeed;
	public float m_TimeToZero;
	public float m_FallMultiplier;
	public float m_LowMultiplier;

	/// <summary>
	/// Rates are set once in Awake, so later inspector edits have no effect; e.g. max 10 with 0.5 s
	/// gives 20 per second. A time of 0 gives an infinite rate, so the clamp reaches max or zero in
	/// one frame.
	/// </summary>
	private float m_AccelerationRate;
	private float m_DecelerationRate;

	private InventoryController inventoryController;

	private Rigidbody m_Rigidbody;
	private bool isGrounded;
	private bool isFacingRight;

	

	/// <summary>
	/// Empty scene object that holds the starting pose for respawns.
	/// </summary>
	private GameObject respawnPoint;
	
	public enum MoveState
	{
		OnGround,
		Jump,
		Falling,
	}
	
	private MoveState m_MoveState;

	// Particle Systems
	public GameObject respawnParticles;
	public GameObject jumpParticles;
	public GameObject landParticles;
	public GameObject runParticles;

	// Sound FX
	public AudioSource jumpSound;
	public AudioSource respawnSound;

	public Animator animator;

	private void Awake()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		inventoryController = GetComponent<InventoryController>();
		m_MoveState = MoveState.OnGround;
		// calculate acceleration rate from time to reach max speed
		m_AccelerationRate = m_MaxSpeed / m_TimeToMaxSpeed;
		// calculate deceleration rate from time to reach zero speed
		m_DecelerationRate = m_MaxSpeed / m_TimeToZero;

		// velocity is zero initially
		m_Velocity = Vector3.zero;
	}

	private void Start()
	{
		// Remember the starting position as the respawn point
		respawnPoint = new GameObject();
		respawnPoint.transform.position = gameObject.transform.position;
		respawnPoint.transform.rotation = gameObject.transform.rotation;
	}

	private void Update()
	{
		// Show whether the character is facing right or left
		animator.SetBool("isFacingRight", isFacingRight);
		animator.SetFloat("YSpeed", m_Rigidbody.velocity.y);
		animator.SetFloat("XSpeed", m_Velocity.x);
		animator.SetBool("isGrounded", isGrounded);


		// Falling below y -20 counts as out of bounds; any held word is dropped before the player
		// teleports back.
		if (gameObject.transform.position.y < -20.0f)
		{

			// If the player had a word, they drop it
			if (inventoryController.HasCurrentWord())
			{
				inventoryController.DropWord();
			}

			//respawn player
			gameObject.transform.position = respawnPoint.transform.position;
			gameObject.transform.rotation = respawnPoint.transform.rotation;
			// Euler(-90, 0, 0) turns the effect's local +Z to point world up.
			Instantiate(respawnParticles, gameObject.transform.position, Quaternion.Euler(-90f, 0, 0));
			respawnSound.Play();
		}
			
		ProcessInput();

		// Extra gravity adds (multiplier - 1) times gravity, so a fall multiplier of 2.5 falls at
		// 2.5 times normal gravity.
		if (m_Rigidbody.velocity.y < 0)
		{
			// Makes the character fall faster
			m_Rigidbody.velocity += Vector3.up * Physics.gravity.y * (m_FallMultiplier - 1) * Time.deltaTime;
		}
		else if (m_Rigidbody.velocity.y > 0 && !Input.GetKey(m_JumpKey))
		{
			// Allows you to jump to a medium height
			m_Rigidbody.velocity += Vector3.up * Physics.gravity.y * (m_LowMultiplier - 1) * Time.deltaTime;
		}
	}

	void ProcessInput()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Temp solution stops music clashing when game restarts
			SceneManager.LoadScene("MainMenu");
		}
		// Jump input
		if (Input.GetKeyDown(m_JumpKey) && m_MoveState == MoveState.OnGround)
		{
			// The state change blocks further jumps until a collision sets OnGround again.
			m_Rigidbody.AddForce(m_JumpForce * Vector3.up);
			ChangeState(MoveState.Jump);
			if(jumpSound) 
				jumpSound.Play();
			if(jumpParticles)
				Instantiate(jumpParticles, gameObject.transform.position, Quaternion.Euler(-90f, 0f, 0));
		}

		// Left input
		if (Input.GetKey(m_LeftKey)) 
		{
			// Increase left velocity
			m_Velocity += Vector3.left * m_AccelerationRate * Time.deltaTime;

			// Set max velocity
			m_Velocity = new Vector3(Mathf.Max(m_Velocity.x, -m_MaxSpeed), 0.0f, 0.0f);

			isFacingRight = false;
		}

		// Right input
		if (Input.GetKey(m_RightKey)) 
		{
			// Increase right velocity
			m_Velocity += Vector3.right * m_AccelerationRate * Time.deltaTime;

			// Set max velocity
			m_Velocity = new Vector3(Mathf.Min(m_Velocity.x, m_MaxSpeed), 0.0f, 0.0f);
		
			isFacingRight = true;
		}

		// Decelerate slow down
		if (!Input.GetKey(m_LeftKey) && !Input.GetKey(m_RightKey))
		{
			// Deceleration is clamped at zero so the velocity never overshoots into the other
			// direction.
			if (m_Velocity.x > 0.0f)
			{
				m_Velocity += Vector3.left * m_DecelerationRate * Time.deltaTime;
				m_Velocity = new Vector3(Mathf.Max(m_Velocity.x, 0.0f), 0.0f, 0.0f);
			}
			if (m_Velocity.x < 0.0f)
			{
				m_Velocity += Vector3.right * m_DecelerationRate * Time.deltaTime;
				m_Velocity = new Vector3(Mathf.Min(m_Velocity.x, 0.0f), 0.0f, 0.0f);
			}
		}
		
		// Move character
		transform.Translate(Quaternion.Euler(0f, 90f, 0f) * m_Velocity * Time.deltaTime);
	}


	void ChangeState(MoveState state)
	{
		// Set new state
		m_MoveState = state;
	}


	void UpdateOnGround()
	{
	}

	void UpdateJump()
	{
	}

	void UpdateFalling()
	{
	}

	// Returns which direction the player is facing
	public bool IsFacingRight()
	{
		return isFacingRight;
	}

	// General goal is to find out what point of the body has collided, so that we can know whether it collided with the ground or not
	private void OnCollisionEnter(Collision collision)
	{
		// Landed on something from above
		if (collision.contacts[0].normal.y > 0.0f)
		{
			isGrounded = true;
			m_MoveState = MoveState.OnGround;

			if(landParticles)
				Instantiate(landParticles, gameObject.transform.position, Quaternion.Euler(-90f, 0f, 0));
		}
	}

	/// <summary>
	/// This function is used to prevent the character from not being grounded when moving along a wall. 
	/// For example, if the character is inside a wall, then the state will be Falling. However, if the collider goes back onto a plane, the 
	/// Movement2D controller will still stay in a falling state because the OnEnterCollision function is only called on the first frame.
	/// This is a remedy to that scenario. I tested it without it and the character will keep moving along the wall without falling (state does not change),
	/// because the collider is still prioritizing the wall. So we need to consistently check what it's collided with as it is moving.
	/// Was not prevalent in the 2D controller because the character's body was in edge-to-edge contact with the wall.
	/// </summary>
	/// <param name="collision"></param>
	private void OnCollisionStay(Collision collision)
	{
		// Set again on every contact frame, because Enter fires only once.
		if (collision.contacts[0].normal.y > 0.0f)
		{
			isGrounded = true;
			m_MoveState = MoveState.OnGround;
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		// Leaving any collider clears isGrounded and the ground state; OnCollisionStay sets them
		// again while a floor contact remains.
		isGrounded = false;
		m_MoveState = MoveState.Falling;
	}
}
