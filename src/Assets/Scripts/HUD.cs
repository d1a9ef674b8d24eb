using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;


public class HUD : MonoBehaviour
{
    //let nonstatic version of variables be modified in inspector
    [Header("HUD")]
    public TextMeshProUGUI nonStaticDifficultyText;
    public TextMeshProUGUI nonStaticMusicText;
    public TextMeshProUGUI nonStaticSfxText;

    //make non static variables static so that they can be accessed by other scripts
    public static TextMeshProUGUI difficultyText;
    public static TextMeshProUGUI musicText;
    public static TextMeshProUGUI sfxText;

    //class that initializes the values for each filed in settings text file
    public class Data
    {
        public string currentDifficulty;
        public bool musicOn;
        public bool SFXOn;
    }

    public string txt;
    /// <summary>
    /// Static so Spawner can read the difficulty at index 0.
    /// </summary>
    public static string[] settings;
    private void Awake()
    {
        //assign static variable to nonstatic variables
        difficultyText = nonStaticDifficultyText;
        musicText = nonStaticMusicText;
        sfxText = nonStaticSfxText;

        string filePath = Application.persistentDataPath + "/Settings.json";
        txt = File.ReadAllText(filePath);

        //split each line in the settings text file into an index of the string array
       settings = txt.Split();
       
       //change text to match what the user chose, and what is saved in the text file
        difficultyText.text = "Difficulty: " + settings[0];
        // Split() cuts at both \r and \n, so each saved line leaves an empty entry after it.
        // "Easy\r\nTrue\r\nFalse\r\n" gives Easy, "", True, "", False, which puts music at index 2
        // and SFX at index 4.
        if (settings[2] == "True")
            musicText.text = "Music: ON";
        else
            musicText.text = "Music: OFF";

        if (settings[4] == "True")
            sfxText.text = "SFX: ON";
        else
            sfxText.text = "SFX: OFF";
    }

    private void Update()
    {
    }
}
