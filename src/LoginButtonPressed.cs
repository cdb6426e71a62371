/*
 * Handles the login panel. An empty username field counts as a failed login and shows a red
 * message in the saved language. Any other text selects the home tab, shows and saves the name,
 * hides nativePanel and saves "signed_out" as 0. On the next start, Awake sees that saved 0 and
 * repeats the sign-in steps, showing the stored name.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoginButtonPressed : TabSelected
{
    /// <summary>
    /// Compared with the saved "ui_language". PlayerPrefs.GetInt returns 0 for a missing key, so
    /// with no saved language the English message is shown.
    /// </summary>
    private const int ENGLISH = 0;
    private const int RUSSIAN = 1;
    private const int KAZAKH = 2;

    public GameObject homePanel;
    public Text usernameButtonText;
    public InputField usernameInputField;
    public Text userSuccessText;
    // Use this for initialization

    private void Awake()
    {
        // Without the key, as on a first launch, the login panel stays and the field is cleared.
        if (PlayerPrefs.HasKey("signed_out") && PlayerPrefs.GetInt("signed_out") == 0)
        {
            homePanel.GetComponent<HomeTabSelected>().selectTab();
            setUsernamePanel();
            nativePanel.gameObject.SetActive(false);
        }
        else {
            Debug.Log("Has signed out");
            usernameInputField.text = string.Empty;
        }
    }
    public override void selectTab()
    {
        if (usernameInputField.text == string.Empty)
        {
            if (PlayerPrefs.GetInt("ui_language") == ENGLISH)
            {
                userSuccessText.text = "Try Again! Incorrect Username or Password.";
            }
            else if (PlayerPrefs.GetInt("ui_language") == RUSSIAN)
            {
                userSuccessText.text = "Попробуй еще раз! Неверное имя пользователя или пароль.";
            }
            else if (PlayerPrefs.GetInt("ui_language") == KAZAKH)
            {
                userSuccessText.text = "Қайтадан байқап көріңіз! Пайдаланушының атауы не пароль дұрыс емес.";
            }
            // Red is set even when the saved language matches none of the three and the text is
            // left unchanged.
            userSuccessText.color = Color.red;
        }
        else
        {
            homePanel.GetComponent<HomeTabSelected>().selectTab();
            setUsernamePanel();
            nativePanel.gameObject.SetActive(false);
            // Read by Awake at the next start, which then signs in by itself.
            PlayerPrefs.SetInt("signed_out", 0);
        }
    }


    private void setUsernamePanel()
    {
        // Text in the field is saved as "username". An empty field shows the previously saved name
        // instead.
        if (usernameInputField.text != string.Empty)
        {
            PlayerPrefs.SetString("username", usernameInputField.text);
            usernameButtonText.text = usernameInputField.text;
        }
        else
        {
            usernameButtonText.text = PlayerPrefs.GetString("username");
        }
    }


}
