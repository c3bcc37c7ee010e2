using UnityEngine;

/// <summary>
/// Holds at most one word and raises a word's value when it locks and lowers it when it leaves. A
/// lock happens on trigger exit, and the word is then snapped to the centre.
/// </summary>
public class WordTarget : MonoBehaviour
{
    /// <summary>
    /// With no subscribers, score events are dropped.
    /// </summary>
    public System.Action<int> updateScore;
    
    GameObject currentWord;

    /// <summary>
    /// After a replacement, the displaced word's own exit would look like a new word; this absorbs
    /// that one exit.
    /// </summary>
    GameObject justPrevWord;

    public GameObject lockParticle;

    void Start()
    {
        currentWord = null;
    }

    void Update()
    {
        
    }

    public void UpdateScore(int score)
    {
        updateScore?.Invoke(score);
    }

    private void OnTriggerExit(Collider other)
    {
        if(!other.tag.Equals("Word")) return;
        
      
            // If nothing is currently triggered
            if (currentWord == null)
            {
                // Snap the word onto this target
                other.transform.position = this.transform.position;

                // Set Current Word
                currentWord = other.gameObject;
                // A displaced word that locks here has left, so there is no exit to absorb
                if (other.gameObject == justPrevWord)
                    justPrevWord = null;
                Rigidbody rb = currentWord.GetComponent<Rigidbody>();

                // Freeze the word inactive
                rb.constraints = RigidbodyConstraints.FreezeAll;

                // Get the val component
                Word wordComponent = currentWord.GetComponent<Word>();

                // Free the word if it is held by a persaon
                GameObject holder = wordComponent.GetPlayerHolder();
                // The holder drops the word so it is not carried off the target.
                if (holder != null)
                {
                    holder.GetComponent<InventoryController>().DropWord();
                    wordComponent.SetPlayerHolder(null);
                }

                // Update Score
                UpdateScore(currentWord.GetComponent<Word>().GetValue());
            if (lockParticle) {

                Instantiate(lockParticle, transform.position, Quaternion.Euler(-90f, 0, 0));
            }
            // If we collide with another new word
            }
            else if (currentWord != other.gameObject && justPrevWord == null)
            {
                // On replacement, the old value comes off and the new one goes on; e.g. old 3, new
                // -2 changes the score by -5.
                justPrevWord = currentWord;
                // Release the previous word
                Rigidbody freezeRb = currentWord.GetComponent<Rigidbody>();
                // The released word keeps frozen rotation and Z, so it stays in the play plane.
                freezeRb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;


                // Update Score
                UpdateScore(-currentWord.GetComponent<Word>().GetValue());

                // Change active word to new word
                currentWord = other.gameObject;
                currentWord.transform.position = this.transform.position;

                // Set Current Word
                currentWord = other.gameObject;
                Word newWordComponent = currentWord.GetComponent<Word>(); // cache

                // Freeze the new word
                currentWord.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

                // Free the word if it is held by a persaon
                GameObject holder = newWordComponent.GetPlayerHolder();
                if (holder != null)
                {
                    holder.GetComponent<InventoryController>().DropWord();
                    newWordComponent.SetPlayerHolder(null);
                }

                // Update score
                UpdateScore(currentWord.GetComponent<Word>().GetValue());
            if (lockParticle)
            {

                Instantiate(lockParticle, transform.position, Quaternion.Euler(-90f, 0, 0));
            }

            // If the replaced word leaves, reset for the next replacement
            }
            else if (currentWord != other.gameObject && justPrevWord != null)
            {
                // Until the displaced word leaves, other words' exits neither lock nor score; its
                // own exit clears the flag.
                if (other.gameObject == justPrevWord)
                    justPrevWord = null;
            }
            // The current word leaves: decrement the score
            else
            {
                // The locked word itself left, so its value comes off and the target becomes
                // empty.
                UpdateScore(-currentWord.GetComponent<Word>().GetValue());

                // Reset for new increments
                Rigidbody rb = currentWord.GetComponent<Rigidbody>();
                rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;

                currentWord = null;
            }
        }
}
