/*
 * Ends a round by swapping the game panel for the game-over panel, freezing time and writing the
 * score in the stored UI language. The other two public methods load scene 1 or scene 0 through
 * the ScreenTapManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {

    private bool isPaused;
    public GameObject gamePanel;
    public GameObject gameOverPanel;
    public Text scoreTextInGameOverPanel;

	// Use this for initialization
	void Start () {
        // The game-over panel starts hidden, so only the game panel shows until a round ends.
        isPaused = false;
        gameOverPanel.SetActive(false);
    }

    // Update is called once per frame
	void Update () {
        
    }

    public void activateGameOverPanel(int score)
    {
        gamePanel.SetActive(false);
        gameOverPanel.SetActive(true);
        // also pause the game to prevent user interaction 
        Time.timeScale = 0.0f;
        if (PlayerPrefs.HasKey("ui_language"))
        {
            // A stored language that matches none of the three constants leaves the score text
            // unchanged.
            if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.ENGLISH)
            {
                scoreTextInGameOverPanel.text = "Your score is " + score + "!";
            }
            else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.RUSSIAN)
            {
                scoreTextInGameOverPanel.text = "Вы набрали " + score + " очков!";
            }
            else if (PlayerPrefs.GetInt("ui_language") == SelectUILanguage.KAZAKH)
            {
                scoreTextInGameOverPanel.text = "Сіз " + score + " ұпай жинадыңыз!";
            }
        }
        else
        {
            // app fuctions calibrated in RUSSIAN in case of crash
            scoreTextInGameOverPanel.text = "Вы набрали " + score + " очков!";
        }
    }


    public void newGame()
    {
        ScreenTapManager.Instance.LoadLevel(1);
    }

	public void exitToMenuScene()
	{
        ScreenTapManager.Instance.LoadLevel(0);
    }
}
