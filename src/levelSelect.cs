/*
 * Names and labels the first 100 children "1" to "100", then enables each button whose index key
 * holds 1; clicking a button loads the scene named after it. Key "0" is always set, unlocking the
 * first button, and finishing scene "1" stores key "1", which unlocks the second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class levelSelect : MonoBehaviour
{

    public Button[] allLevels;
    public static string level;

    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.SetInt("0", 1);
        // Requires at least 100 children, each with a Text component on its first child.
        for(int i = 0; i < 100; i++)
        {
            transform.GetChild(i).name = (i + 1).ToString();
            transform.GetChild(i).GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
        }

        for(int i=0; i < allLevels.Length; i++)
        {
            if (PlayerPrefs.GetInt(i.ToString()) == 1)
            {
                allLevels[i].interactable = true;
            }
            else
            {
                allLevels[i].interactable = false;
            }
        }
    }

    public void buttonClick()
    {
        level = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.name;
        print(level);
        SceneManager.LoadScene(level);
    }

    public void back()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

}
