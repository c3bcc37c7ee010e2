using UnityEngine;

/// <summary>
/// Pickup carrying a score value; it tracks who holds it and returns to its starting pose when out
/// of bounds.
/// </summary>
public class Word : MonoBehaviour
{
    // Value of this word
    public int value;

    // If this word was modified, the word will respawn here in an emergency
    private GameObject respawnPoint;
    // The player holding the word
    private GameObject playerHolder;

    private Rigidbody rb;

    void Start()
    {
        // Initialize the respawn point. 
        respawnPoint = new GameObject();
        respawnPoint.transform.position = gameObject.transform.position;
        respawnPoint.transform.rotation = gameObject.transform.rotation;

        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        // If we fall out of bounds, respawn the word in the prefab location
        if (gameObject.transform.position.y < -20.0f || gameObject.transform.position.x < -50.0f || gameObject.transform.position.x > 50.0f)
        {
            // If we ever fall off, then we represent at the RespawnPoint
            gameObject.transform.position = respawnPoint.transform.position;
            gameObject.transform.rotation = respawnPoint.transform.rotation;
            // Velocity is cleared so the word does not keep its fall speed after the reset.
            rb.velocity = Vector3.zero;
        }
    }

    // Setter and getter for the holder
    public void SetPlayerHolder(GameObject obj)
    {
        playerHolder = obj;
    }

    public GameObject GetPlayerHolder()
    {
        return playerHolder;
    }

    // Getter for the value
    public int GetValue()
    {
        return value;
    }
}
