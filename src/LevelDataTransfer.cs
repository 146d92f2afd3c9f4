/*
 * Carries the finished level's scene name and completion flag into the next scene. Save records
 * the active scene's name and keeps the object alive across the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelDataTransfer : MonoBehaviour
{
    public string levelName;

    public bool Completed { get; set; }

    private void Start()
    {
        levelName = SceneManager.GetActiveScene().name;
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
    
    public void Save()
    {
        levelName = SceneManager.GetActiveScene().name;
        // Detaching first matters because DontDestroyOnLoad only works on root GameObjects.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
    }
}
