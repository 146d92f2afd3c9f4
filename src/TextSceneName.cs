/*
 * Sets this object's Text to the active scene's name once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TextSceneName : MonoBehaviour {

    private Text text;

    void Start()
    {
        text = GetComponent<Text>();
        text.text = SceneManager.GetActiveScene().name;
    }
}
