/*
 * Lets a player carry a single Word object and throw it. A collision with an object tagged "Word"
 * picks it up, releasing any word already held, and records this player as its holder. FixedUpdate
 * then keeps the held word pinned to the hold point. In the Full state, Update watches the throw
 * key, pushes the word diagonally upward in the direction the player faces, and returns to Empty.
 */
using UnityEngine;

public class InventoryController : MonoBehaviour
{
    public enum InventoryState
    {
        Empty, 
        Full
    }
    public GameObject m_CurrentWord;
    public GameObject m_WordHoldPosition;
    public KeyCode m_ThrowKey;
    public float m_ThrowForce;
    private Vector3 m_ThrowVelocity;
    private Rigidbody m_Rigidbody;
    /// <summary>
    /// Full should go together with a non-null m_CurrentWord, since ThrowWord uses the word without
    /// checking it.
    /// </summary>
    public InventoryState m_InventoryState;
    private Movementv2 movement;

    // Start is called before the first frame update
    void Start()
    {
        m_InventoryState = InventoryState.Empty;
        m_Rigidbody = GetComponent<Rigidbody>();
        movement = gameObject.GetComponent<Movementv2>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (m_InventoryState)
        {
            case InventoryState.Empty:
                break;
            case InventoryState.Full:
                ThrowWord();
                break;
            default:
                break;
        }
    }
    void FixedUpdate()
    {
         if (m_CurrentWord)
             {
                 m_CurrentWord.transform.position = m_WordHoldPosition.transform.position;

                 // The extra 90-degree turn about Y is applied before the hold point's own
                 // rotation, so the word stays at a fixed angle to the player.
                 m_CurrentWord.transform.rotation = Quaternion.Euler(0f, 90, 0f) * m_WordHoldPosition.transform.rotation;
             }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag.Equals("Word"))
        {
            if (m_InventoryState == InventoryState.Empty)
            {
                m_CurrentWord = collision.gameObject;
                m_CurrentWord.GetComponent<Word>().SetPlayerHolder(this.gameObject);
                m_CurrentWord.transform.position = m_WordHoldPosition.transform.position;
                m_CurrentWord.transform.rotation = Quaternion.Euler(0f, 90, 0f) * m_WordHoldPosition.transform.rotation;
                m_InventoryState = InventoryState.Full;
            }
            else
            {
                // The word already held is released first, so only the newly touched word lists
                // this player as its holder.
                m_CurrentWord.GetComponent<Word>().SetPlayerHolder(null);
                m_CurrentWord = collision.gameObject;
                m_CurrentWord.GetComponent<Word>().SetPlayerHolder(this.gameObject);
                m_CurrentWord.transform.position = m_WordHoldPosition.transform.position;
                m_CurrentWord.transform.rotation = Quaternion.Euler(0f, 90, 0f) * m_WordHoldPosition.transform.rotation;
                m_InventoryState = InventoryState.Full;
            }
        }
    }
    void ThrowWord()
    {
        if (Input.GetKeyDown(m_ThrowKey) && m_InventoryState == InventoryState.Full)
        {
            if (movement.IsFacingRight())
            {
                // The force has magnitude m_ThrowForce at 60 degrees above +X, for example (0.5,
                // 0.866, 0) × m_ThrowForce. The 120-degree case mirrors it to (-0.5, 0.866, 0).
                m_ThrowVelocity = Quaternion.Euler(0f, 0f, 60f) * (Vector3.right * m_ThrowForce);
            }
            else
            {
                m_ThrowVelocity = Quaternion.Euler(0f, 0f, 120f) * (Vector3.right * m_ThrowForce);
            }
            // AddForce uses the default force mode, so the resulting speed depends on the word's
            // mass.
            m_CurrentWord.GetComponent<Rigidbody>().AddForce(m_ThrowVelocity);
            m_CurrentWord.GetComponent<Word>().SetPlayerHolder(null);
            m_CurrentWord = null;
            m_InventoryState = InventoryState.Empty;
        }
    }
    /// <summary>
    /// Clears only this player's state and leaves the word's recorded holder unchanged.
    /// </summary>
    public void DropWord()
    {
        m_InventoryState = InventoryState.Empty;
        m_CurrentWord = null;
    }
    public bool HasCurrentWord()
    {
        // Unity's bool conversion of the object makes a destroyed word read as false.
        return m_CurrentWord;
    }
}
