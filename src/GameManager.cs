/*
 * Runs one timed round between two tagged players. Start finds the players and every WordTarget,
 * subscribes UpdateScore to each target's updateScore event and starts three music tracks together
 * with two of them muted. While the round is in play, Update counts the timer down, shows the win
 * banner for whichever side the signed score favours, and crossfades the music toward that side's
 * track. Once the timer has run out, pressing R loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Seconds left in the round, counting down only while inPlay is true; at zero or below the
    /// round ends and the restart key becomes active.
    /// </summary>
    public float totalRoundTime;
    /// <summary>
    /// Signed running total where a positive value favours the angel, a negative value favours the
    /// devil and zero is a draw.
    /// </summary>
    private int currentScore;
    public Text scoreText;
    WordTarget[] allWordTargets;


    private GameObject player1;
    private GameObject player2;

    public AudioSource originalMusic;
    public AudioSource devilMusic;
    public AudioSource angelMusic;

    public GameObject angelWin;
    public GameObject evilWin;

    /// <summary>
    /// Set in Start only when both players are found; once cleared, the score stops changing and
    /// the timer stops counting.
    /// </summary>
    public bool inPlay = false;

    /// <summary>
    /// Fade time for the angel or devil track, while originalFadeTime is used when the score
    /// returns to zero.
    /// </summary>
    public float fadeTime = 2.0f;
    public float originalFadeTime = 2.5f;

    // Start is called before the first frame update
    void Start() {
        currentScore = 0;
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");
        allWordTargets = FindObjectsOfType<WordTarget>();
        // Unity objects convert to false when missing, so a scene lacking either tagged player
        // never starts play.
        inPlay = player1 && player2;
        if (allWordTargets.Length == 0) {
            Debug.LogError("Error in GameManager.Start() of scene " + SceneManager.GetActiveScene().name + ": Word target objects are missing");
        }
        if (!player1) {
            Debug.LogError("Error in GameManager.Start() of scene " + SceneManager.GetActiveScene().name + ": Player 1 object is either missing or not assigned Player1 tag");
        }
        if (!player2) {
            Debug.LogError("Error in GameManager.Start() of scene " + SceneManager.GetActiveScene().name + ": Player 2 object is either missing or not assigned Player2 tag");
        }
        for (int i = 0; i < allWordTargets.Length; i++) {
            // Each WordTarget reports score changes through this event, so the manager never polls
            // the targets.
            allWordTargets[i].updateScore += UpdateScore;
        }
        // All three tracks play from the start, with two muted, so a crossfade only changes
        // volumes and the tracks stay in step.
        if (originalMusic && devilMusic && angelMusic) {
            originalMusic.Play();
            devilMusic.Play();
            devilMusic.volume = 0;
            angelMusic.Play();
            angelMusic.volume = 0;
        } else {
            Debug.LogError("Error in GameManager.Start(): Make sure all three tracks are filled in the inspector");
        }
        evilWin.SetActive(false);
        angelWin.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        if (inPlay) {
            totalRoundTime -= Time.deltaTime;
            // The round ends on the frame the timer crosses zero, but the music and banner block
            // below still runs once more on that frame.
            if (totalRoundTime <= 0) {
                inPlay = false;
                if (currentScore > 0) {
                    Debug.Log("GameManager.Update(): Angel wins!");
                } else if (currentScore < 0) {
                    Debug.Log("GameManager.Update(): Devil wins!");
                } else if (currentScore == 0) {
                    Debug.Log("GameManager.Update(): It's a draw!");
                }
            }
            // This runs every frame, so the fades are stopped and restarted each time. Each
            // restart moves a volume by deltaTime / fadeTime of its remaining gap, for example
            // 1/120 at 60 fps with a 2-second fade, giving an easing curve.
            if (currentScore < 0) {  //devil wins
                StopAllCoroutines();
                StartCoroutine(FadeIn(devilMusic, fadeTime));
                StartCoroutine(FadeOut(originalMusic, fadeTime));
                StartCoroutine(FadeOut(angelMusic, fadeTime));
                evilWin.SetActive(true);
                angelWin.SetActive(false);
            } else if (currentScore == 0) {  //draw
                StopAllCoroutines();
                StartCoroutine(FadeIn(originalMusic, originalFadeTime));
                StartCoroutine(FadeOut(devilMusic, originalFadeTime));
                StartCoroutine(FadeOut(angelMusic, originalFadeTime));
                angelWin.SetActive(false);
                evilWin.SetActive(false);
            } else if (currentScore > 0) {  //angel wins
                StopAllCoroutines();
                StartCoroutine(FadeIn(angelMusic, fadeTime));
                StartCoroutine(FadeOut(originalMusic, fadeTime));
                StartCoroutine(FadeOut(devilMusic, fadeTime));
                evilWin.SetActive(false);
                angelWin.SetActive(true);
            }
        }
        // The round has ended, so R moves on to another scene.
        if (!inPlay && totalRoundTime <= 0) {
            if (Input.GetKeyDown(KeyCode.R)) {
                // Build index 5 goes back to MainMenu, and any other index loads the scene that
                // follows it in the build order.
                if (SceneManager.GetActiveScene().buildIndex == 5) {
                    SceneManager.LoadScene("MainMenu");
                } else {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                }
            }
        }
    }

    private void UpdateScore(int score) {
        // Events that arrive after the round ends still refresh the text, but they leave the score
        // unchanged.
        if (inPlay) {
            currentScore += score;
        }
        scoreText.text = "Score: " + currentScore;
    }

    private IEnumerator FadeIn(AudioSource audSrc, float _fadeTime) {
        float timer = 0f;
        float startVol = audSrc.volume;
        // Interpolates from the volume at the start of the call, so a fade that begins partway
        // through still lands on exactly 1 once timer reaches _fadeTime.
        while (timer < _fadeTime) {
            timer += Time.deltaTime;
            audSrc.volume = Mathf.Lerp(startVol, 1, timer / _fadeTime);
            yield return null;
        }
        yield break;
    }

    private IEnumerator FadeOut(AudioSource audSrc, float _fadeTime) {
        float timer = 0f;
        float startVol = audSrc.volume;
        while (timer < _fadeTime) {
            timer += Time.deltaTime;
            audSrc.volume = Mathf.Lerp(startVol, 0, timer/_fadeTime);
            yield return null;
        }
        yield break;
    }

    public bool InPlay() {
        return inPlay;
    }
}
