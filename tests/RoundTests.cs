/*
 * Tests drive round scenes frame by frame through the SceneTest helpers, sending trigger exits and
 * collisions straight to the target and players, then read the timer, score, banner, music and log
 * text. Word scores are traced through the target's lock, replace and release steps. The tests
 * also check the end of the round, and that the R and Escape keys change scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RoundTests : SceneTest
{
    /// <summary>
    /// A positive score ends the round for the angel, a negative one for the devil and zero as a
    /// draw, each with its own log line and banner text.
    /// </summary>
    [Theory]
    [InlineData(3, "Angel wins!", "Angel wins! Press R to continue")]
    [InlineData(-2, "Devil wins!", "Devil wins! Press R to continue")]
    [InlineData(0, "It's a draw!", "Draw! Press R to continue")]
    public void TheRoundEndsWithTheSideTheScoreFavours(int value, string result, string winText)
    {
        // The constructor argument is the round time in seconds, as the timer test shows.
        Prototype scene = new Prototype(2f);
        scene.goodWord.GetComponent<Word>().value = value;
        Engine.Frame();
        Exit(scene, scene.goodWord);
        Frames(30);
        // Part way through, the timer still reads one second, and neither the result nor the
        // banner has appeared yet.
        Assert.Equal("0:01", scene.ui.timerText.text);
        Assert.DoesNotContain(result, log.ToString());
        Assert.False(scene.ui.winText.gameObject.activeSelf);

        Frames(72);
        Assert.Contains("GameManager.Update(): " + result, log.ToString());
        Assert.Equal("0:00", scene.ui.timerText.text);
        Assert.Equal(winText, scene.ui.winText.text);
        Assert.True(scene.ui.winText.gameObject.activeSelf);
    }

    /// <summary>
    /// Whole seconds are split into minutes and seconds and the fraction is dropped: 125.7 shows as
    /// 2:05, not 2:06, and a negative time shows as 0:00.
    /// </summary>
    [Theory]
    [InlineData(125.7f, "2:05")]
    [InlineData(-0.5f, "0:00")]
    public void TheTimerShowsMinutesAndSeconds(float roundTime, string timer)
    {
        Prototype scene = new Prototype(roundTime);
        Engine.Frame();
        Assert.Equal(timer, scene.ui.timerText.text);
    }

    [Fact]
    public void MissingPlayersTargetsAndTracksAreLoggedAndNothingPlays()
    {
        // Each missing piece writes its own error, the round never starts, and the timer stays at
        // its starting value after 60 frames.
        Prototype scene = new Prototype(1f);
        scene.player2.SetActive(false);
        scene.target.SetActive(false);
        scene.gameManager.angelMusic = null;
        Frames(60);
        Assert.False(scene.gameManager.inPlay);
        Assert.Contains("Player 2 object is either missing", errors.ToString());
        Assert.Contains("Word target objects are missing", errors.ToString());
        Assert.Contains("Make sure all three tracks are filled", errors.ToString());
        Assert.Equal("0:01", scene.ui.timerText.text);
        Assert.False(scene.ui.winText.gameObject.activeSelf);
    }

    [Fact]
    public void AWordLeavingTheTargetLocksThereAndScores()
    {
        Prototype scene = new Prototype(5f);
        // The UI's own score text shows the same score.
        scene.ui.scoreText = new GameObject("UI score").AddComponent<Text>();
        Engine.Frame();
        // Player 1 picks up the word first, so the test can check that locking the word clears the
        // inventory and the holder.
        Touch(scene.player1, scene.goodWord);
        Exit(scene, scene.goodWord);
        Assert.Equal("Score: 3", scene.gameManager.scoreText.text);
        Assert.Equal("Score: 3", scene.ui.scoreText.text);
        Assert.Equal(scene.target.transform.position, scene.goodWord.transform.position);
        Assert.Equal(RigidbodyConstraints.FreezeAll, scene.goodWord.GetComponent<Rigidbody>().constraints);
        Assert.False(scene.player1.GetComponent<InventoryController>().HasCurrentWord());
        Assert.Null(scene.goodWord.GetComponent<Word>().GetPlayerHolder());
    }

    [Fact]
    public void AnotherWordReplacesTheLockedOneAndTheLockedWordLeavingFreesTheTarget()
    {
        Prototype scene = new Prototype(5f);
        Engine.Frame();
        Exit(scene, scene.goodWord);
        // The bad word takes the good word's place, so the score is the locked word's -2 and not
        // the sum of 3 and -2, and the good word is let go again.
        Exit(scene, scene.badWord);
        Assert.Equal("Score: -2", scene.gameManager.scoreText.text);
        Assert.Equal(scene.target.transform.position, scene.badWord.transform.position);
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, scene.goodWord.GetComponent<Rigidbody>().constraints);

        // The displaced word's exit is absorbed, even after a third word's exit; the one after
        // replaces again.
        Exit(scene, Prototype.NewWord("Hope", 1, Vector3.zero));
        // The displaced good word's next exit leaves the score at -2, and only its second exit
        // locks it in with a score of 3.
        Exit(scene, scene.goodWord);
        Assert.Equal("Score: -2", scene.gameManager.scoreText.text);
        Exit(scene, scene.goodWord);
        Assert.Equal("Score: 3", scene.gameManager.scoreText.text);

        // The locked word leaving clears the score to 0, and the earlier displaced bad word can
        // then lock in again with -2.
        Exit(scene, scene.goodWord);
        Assert.Equal("Score: 0", scene.gameManager.scoreText.text);
        Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, scene.goodWord.GetComponent<Rigidbody>().constraints);
        Exit(scene, scene.badWord);
        Assert.Equal("Score: -2", scene.gameManager.scoreText.text);

        // The displaced word locked again: another word replaces it.
        Exit(scene, scene.goodWord);
        Assert.Equal("Score: 3", scene.gameManager.scoreText.text);
    }

    [Fact]
    public void PointsAfterTheRoundAreDropped()
    {
        // A 0.1 second round is over within 10 frames, so the later exit leaves the draw and the
        // score of 0 unchanged.
        Prototype scene = new Prototype(0.1f);
        Frames(10);
        Exit(scene, scene.goodWord);
        Engine.Frame();
        Assert.Equal("Score: 0", scene.gameManager.scoreText.text);
        Assert.Equal("Draw! Press R to continue", scene.ui.winText.text);
    }

    [Fact]
    public void MusicAndBannerFollowTheLeadingSide()
    {
        // All three tracks start together, but only the original one is heard, since the two side
        // tracks start at volume 0.
        Prototype scene = new Prototype(10f);
        GameManager gameManager = scene.gameManager;
        Engine.Frame();
        Assert.True(gameManager.originalMusic.isPlaying && gameManager.devilMusic.isPlaying && gameManager.angelMusic.isPlaying);
        Assert.Equal(0f, gameManager.devilMusic.volume);
        Assert.Equal(0f, gameManager.angelMusic.volume);

        Exit(scene, scene.badWord);
        Frames(100);
        Assert.True(gameManager.devilMusic.volume > gameManager.originalMusic.volume);
        Assert.Equal(0f, gameManager.angelMusic.volume);
        Assert.True(gameManager.evilWin.activeSelf);
        Assert.False(gameManager.angelWin.activeSelf);

        // The locked word leaves: a draw brings the original track back.
        Exit(scene, scene.badWord);
        Frames(100);
        Assert.True(gameManager.originalMusic.volume > gameManager.devilMusic.volume);
        Assert.False(gameManager.evilWin.activeSelf);
    }

    [Theory]
    [InlineData("Prototype", "Level2")]
    [InlineData("Level5", "MainMenu")]
    public void RLoadsTheNextLevelOnlyAfterTheRound(string level, string next)
    {
        // R does nothing while the round runs, and once the round is over it loads the next build
        // scene: Level2 after Prototype, the main menu after Level5.
        SceneManager.LoadScene(level);
        new Prototype(0.1f);
        Engine.Frame(KeyCode.R);
        Assert.Equal(level, SceneManager.GetActiveScene().name);
        Frames(10);
        Engine.Frame(KeyCode.R);
        Assert.Equal(next, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheStartButtonLoadsPrototypeAndEscapeTheMenu()
    {
        SceneManager.LoadScene("MainMenu");
        // The UI's StartGame loads Prototype, and Escape pressed during play goes back to the main
        // menu.
        new GameObject("Start button").AddComponent<UI>().StartGame();
        Assert.Equal("Prototype", SceneManager.GetActiveScene().name);
        new Prototype(5f);
        Engine.Frame();
        Engine.Frame(KeyCode.Escape);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
