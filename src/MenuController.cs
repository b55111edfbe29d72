/*
 * Handles the menu buttons and keeps the mute icon in step with the mute flag in PlayerPrefs,
 * which BallLauncher reads before sound or vibration. Start seeds the flag to 0 if absent, Update
 * picks the sprite each frame, and mute flips the flag between 0 and 1. The credits panel opens
 * with one animation and closes with another, then hides half a second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public GameObject credits;
    public Image muteObj;
    public Sprite nMute,yMute;

    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.HasKey("mute") == false)
        {
            PlayerPrefs.SetInt("mute", 0);
        }
    }

    void Update()
    {
        // Checked every frame, so the icon follows mute without further calls.
        if(PlayerPrefs.GetInt("mute") == 1)
        {
            muteObj.sprite = yMute;
        }

        if (PlayerPrefs.GetInt("mute") == 0 && muteObj && nMute)
        {
            muteObj.sprite = nMute;
        }
        

    }

    public void play()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void mute()
    {
        // Stored values other than 0 and 1 are left unchanged.
        if (PlayerPrefs.GetInt("mute") == 1)
        {
            PlayerPrefs.SetInt("mute", 0);
            print("unmute");
        }
        else if (PlayerPrefs.GetInt("mute") == 0)
        {
            PlayerPrefs.SetInt("mute", 1);
            print("mute");
        }
    }

    public void home()
    {
        // Always loads build index 1, whatever scene is active.
        SceneManager.LoadScene(1);
    }

    public void credit()
    {
        // When the panel is visible, this plays the closing animation and delays hiding; the
        // second check then still sees it active and does nothing.
        if (credits.activeInHierarchy == true)
        {
            credits.GetComponent<Animator>().Play("creditanim1");
            Invoke("reverse", .5f);
        }
        if (credits.activeInHierarchy == false)
        {
            credits.SetActive(true);
            credits.GetComponent<Animator>().Play("creditanim");
        }

    }

    private void reverse()
    {
        credits.SetActive(false);
    }

    public void quit()
    {
        Application.Quit();
    }

    public void privacy()
    {
        Application.OpenURL("https://privacy.example/");
    }
}
