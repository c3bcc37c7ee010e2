using System;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Rigidbody controller that reads its own keys once per frame in LateUpdate and checks for ground
/// with an overlap sphere at m_GroundCheck.
/// </summary>
public class Movement : MonoBehaviour
{
    
    [SerializeField] public float m_JumpForce;
	[SerializeField] public float m_Speed;						// Amount of force added when the player moves.
	[Range(0, .3f)] [SerializeField] public float m_MovementSmoothing = .05f;	// How much to smooth out the movement
	[SerializeField] public bool m_AirControl = false;							// Whether or not a player can steer while jumping;
	[SerializeField] public LayerMask m_WhatIsGround;							// A mask determining what is ground to the character
	[SerializeField] public Transform m_GroundCheck;							// A position marking where to check if the player is grounded.
	[SerializeField] public Transform m_CeilingCheck;							// A position marking where to check for ceilings
	const float k_GroundedRadius = .2f; // Radius of the overlap circle to determine if grounded
	private bool m_Grounded;            // Whether or not the player is grounded.
	const float k_CeilingRadius = .2f; // Radius of the overlap circle to determine if the player can stand up
	private Rigidbody m_Rigidbody3D;
	private bool m_FacingRight = true;  // For determining which way the player is currently facing.
	private Vector3 m_Velocity = Vector3.zero;
	public KeyCode m_JumpKey;
	public KeyCode m_LeftKey;
	public KeyCode m_RightKey;

	[Header("Events")]
	[Space]

	public UnityEvent OnLandEvent;

	[Serializable]
	public class BoolEvent : UnityEvent<bool> { }

	private void Awake()
	{
		m_Rigidbody3D = GetComponent<Rigidbody>();

		if (OnLandEvent == null)
			OnLandEvent = new UnityEvent();
	}

	private void LateUpdate()
	{
		// The previous value lets OnLandEvent fire only when the player was not grounded at the
		// last check.
		bool wasGrounded = m_Grounded;
		m_Grounded = false;

		// If the player is on the ground, set m_Grounded to true
		Collider[] colliders = Physics.OverlapSphere(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
		for (int i = 0; i < colliders.Length; i++)
		{
			// The player's own collider is skipped so it never counts as its own ground.
			if (colliders[i].gameObject != gameObject)
			{
				m_Grounded = true;
				if (!wasGrounded)
				{
					OnLandEvent.Invoke();
					wasGrounded = true;
				}
			}
		}
		// Input is read after the ground check, so Move sees this frame's grounded state.
		CheckForInput();
	}

	/// <summary>
	/// move is -m_Speed, 0 or +m_Speed from CheckForInput, and the target x velocity is move * 10;
	/// for example m_Speed 1 aims for 10 units per second.
	/// </summary>
	public void Move(float move, bool jump)
	{
		//only control the player if grounded or airControl is turned on
		if (m_Grounded || m_AirControl)
		{

			// Move the character by finding the target velocity
			Vector3 targetVelocity = new Vector2(move * 10f, m_Rigidbody3D.velocity.y);
			// And then smoothing it out and applying it to the character
			m_Rigidbody3D.velocity = Vector3.SmoothDamp(m_Rigidbody3D.velocity, targetVelocity, ref m_Velocity, m_MovementSmoothing);

			// If the input is moving the player right and the player is facing left...
			if (move > 0f && !m_FacingRight)
			{
				// ... flip the player.
				Flip();
			}
			// Otherwise if the input is moving the player left and the player is facing right...
			else if (move < 0f && m_FacingRight)
			{
				// ... flip the player.
				Flip();
			}
		}
		// If the player should jump...
		if (m_Grounded & jump)
		{
			// Add a vertical force to the player.
			m_Grounded = false;
			// m_Grounded is cleared first so no second jump force is added before the next ground
			// check.
			m_Rigidbody3D.AddForce(new Vector2(0f, m_JumpForce));
		}
	}


	private void Flip()
	{
		// Switch the way the player is labelled as facing.
		m_FacingRight = !m_FacingRight;

		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		// Negating the x scale mirrors the whole object, children included.
		theScale.x *= -1;
		transform.localScale = theScale;
	}

	//Handles player input
	private void CheckForInput()
	{
		bool jump = false;
		float move = 0f;
		// Move runs only when a key is active, so with no keys the x velocity is left to physics
		// instead of being smoothed toward zero.
		bool hasInput = false;

		if (Input.GetKeyDown(m_JumpKey))
		{
			jump = true;
			hasInput = true;
		}
		// Left and right add up, so holding both gives move 0, and Move still damps x toward zero.
		if (Input.GetKey(m_LeftKey))
		{
			move += -m_Speed;
			hasInput = true;
		}
		if (Input.GetKey(m_RightKey))
		{
			move += m_Speed;
			hasInput = true;
		}

		if (hasInput)
		{
			Move(move, jump);
		}
	}
}
