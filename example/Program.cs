using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start does the engine's part: it loads the main menu, presses its start button, builds the
// Prototype scene and plays one round with keys and contacts, printing what a player would see.
SceneManager.buildScenes = Prototype.buildScenes;
SceneManager.LoadScene("MainMenu");
Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);

// The main menu's start button.
new GameObject("Start button").AddComponent<UI>().StartGame();
Console.WriteLine("Start pressed, scene: " + SceneManager.GetActiveScene().name);

Prototype scene = new Prototype(3f);
GameManager gameManager = scene.gameManager;
Engine.Frame();

// Player 1 runs right until it touches the word.
Transform runner = scene.player1.transform;
while (runner.position.x < scene.goodWord.transform.position.x - 1f)
{
    Engine.Frame(KeyCode.D);
    Console.WriteLine("Player 1 runs, x = " + runner.position.x.ToString("F2"));
}
scene.player1.SendMessage("OnCollisionEnter", new Collision(scene.goodWord, Vector3.left));
Engine.Frame(KeyCode.D);
GameObject held = scene.player1.GetComponent<InventoryController>().m_CurrentWord;
Console.WriteLine("Player 1 holds " + held.name + " (" + held.GetComponent<Word>().GetValue() + ") at " + held.transform.position);

Engine.Frame(KeyCode.S);
Console.WriteLine("Thrown: velocity " + scene.goodWord.GetComponent<Rigidbody>().velocity);

// The word flies through the target and leaves its trigger.
scene.target.SendMessage("OnTriggerExit", scene.goodWord.GetComponent<Collider>());
Console.WriteLine(gameManager.scoreText.text + ", word at " + scene.goodWord.transform.position);

for (int frame = 1; gameManager.inPlay; frame++)
{
    Engine.Frame();
    if (frame % 25 == 0 || !gameManager.inPlay)
    {
        GameObject banner = gameManager.angelWin.activeSelf ? gameManager.angelWin : gameManager.evilWin.activeSelf ? gameManager.evilWin : null;
        Console.WriteLine("Timer " + scene.ui.timerText.text
            + "  tracks original " + gameManager.originalMusic.volume.ToString("F2")
            + " devil " + gameManager.devilMusic.volume.ToString("F2")
            + " angel " + gameManager.angelMusic.volume.ToString("F2")
            + "  banner " + (banner ? banner.name : "none"));
    }
}
Engine.Frame();
Console.WriteLine(scene.ui.winText.text);

Engine.Frame(KeyCode.R);
Console.WriteLine("R loads " + SceneManager.GetActiveScene().name + " (build index " + SceneManager.GetActiveScene().buildIndex + ")");
