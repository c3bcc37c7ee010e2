using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Shows score and timer, adds up WordTarget score events, and announces the winner.
/// </summary>
public class UI : MonoBehaviour
{
    public Text scoreText, timerText, winText;
    int totalScore = 0;
    WordTarget[] allWordTargets;
    private float timeLeft;
    private int minutes;
    private int seconds;
    private GameManager gm;
    void Start()
    {
        // Find all angel and devil word targets
        allWordTargets = FindObjectsOfType<WordTarget>();

        // Instaitalize Score and Timer text
        scoreText.text = "Score: " + totalScore;
        timeLeft = FindObjectOfType<GameManager>().totalRoundTime;//Roundtime
        minutes = Mathf.FloorToInt(timeLeft / 60);
        // The cast truncates, so 125.7 s shows 2:05.
        seconds = (int)timeLeft % 60;
        if (seconds > 59) seconds = 59;
        // A negative time shows as 0:00; e.g. -0.5 s floors to minute -1.
        if (minutes < 0)
        {
            minutes = 0;
            seconds = 0;
        }
        timerText.text = string.Format("{0:0}:{1:00}", minutes, seconds);


        // Print an error if we found no wordTargets
        if (allWordTargets.Length == 0)
        {
            Debug.LogError("Error in UI.Start(): Word target objects are missing");
        }

        // Add our UpdateScore method to all WordTarget objects's updateScore event
        for (int i = 0; i < allWordTargets.Length; i++)
        {
            // Every WordTarget found at Start reports to UpdateScore.
            allWordTargets[i].updateScore += UpdateScore;
        }

        gm = FindObjectOfType<GameManager>();
    }
    void Update()
    {   
        // The timer runs only while gm.InPlay() is true.
        if (gm.InPlay()){

            // Update Timer
            timeLeft -= Time.deltaTime;
            minutes = Mathf.FloorToInt(timeLeft / 60);
            seconds = (int)timeLeft % 60;
            if (seconds > 59) seconds = 59;
            if (minutes < 0) {
                minutes = 0;
                seconds = 0;
            } 

            timerText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        }


        // GameOver
        if (!gm.InPlay())
        {
            // The result is shown only after play stops and time is used up. The sign decides:
            // negative means devil, positive angel, zero a draw.
            if (timeLeft <= 0)
            {
                winText.gameObject.SetActive(true);
                if (totalScore < 0)
                {
                    winText.text = "Devil wins! Press R to continue";
                }
                if (totalScore == 0)
                {
                    winText.text = "Draw! Press R to continue";
                }
                if (totalScore > 0)
                {
                    winText.text = "Angel wins! Press R to continue";
                }
            }
        }
    }

    void UpdateScore(int score)
    {
        //Only update score while the round is in play
        if (gm.InPlay()){
            // Score changes that arrive outside InPlay are discarded.
            totalScore += score;
        }
        scoreText.text = "Score: " + totalScore;
    }

    public void StartGame(){
        SceneManager.LoadScene("Prototype");
    }
}
