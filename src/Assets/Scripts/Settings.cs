/*
 * Each button method toggles the tutorial, music or SFX flag, or steps through five difficulty
 * names, but only while the scene with build index 1 is active. SaveSettings writes the
 * difficulty, music and SFX choices as lines of Settings.json. HUD.Awake splits that file into its
 * static settings array, which Spawner reads. Continue saves first, then loads the Tutorial or
 * LevelOne scene according to tutorialEnabled.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

namespace PlayerSettings
{ 
    public class Settings : MonoBehaviour
    {
        //set inspector values as index values for the json 
        [Header("Tutorial")]
        public bool tutorialEnabled = true;
        public TextMeshProUGUI tutorialText;
        [Header("Difficulty Settings")]
        public string[] difficulty = { "Easy", "Medium", "Hard", "Extreme", "Mr.White" };
        public string currentDifficulty;
        public TextMeshProUGUI difficultyText;
        public int difficultyIndex;
        [Header("Music")]
        public bool musicOn = true;
        public TextMeshProUGUI musicText;
        [Header("SFX")]
        public bool SFXOn = true;
        public TextMeshProUGUI SFXText;

        //set up the default settings
        public void Start()
        {
            // File.Create empties any existing Settings.json each time this starts, so
            // SaveSettings has to run before a HUD reads the file.
            File.Create(Application.persistentDataPath + "/Settings.json").Dispose();
            // OpenOrCreate makes sure Names.json exists without clearing the save names already in
            // it, because SaveNLoad.LoadGame reads that file.
            File.Open(Application.persistentDataPath + "/Names.json", FileMode.OpenOrCreate).Dispose();
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                // difficultyIndex comes from the inspector and must lie between 0 and 4.
                currentDifficulty = difficulty[difficultyIndex];
                difficultyText.text = "Difficulty: " + currentDifficulty;
            }
        }

        public void TutorialEnabler()
        {
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                if (tutorialEnabled)
                {
                    tutorialText.text = "Tutorial Disabled";
                    tutorialEnabled = false;
                }
                else if (!tutorialEnabled)
                {
                    tutorialText.text = "Tutorial Enabled";
                    tutorialEnabled = true;
                }
            }
        }

        public void SFX()
        {
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                if (SFXOn)
                {
                    SFXOn = false;
                    SFXText.text = "SFX: OFF";
                }
                else if (!SFXOn)
                {
                    SFXOn = true;
                    SFXText.text = "SFX: ON";
                }
            }
        }

        public void Music()
        {
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                if (musicOn)
                {
                    musicOn = false;
                    musicText.text = "Music: OFF";
                }
                else if (!musicOn)
                {
                    musicOn = true;
                    musicText.text = "Music: ON";
                }
            }
        }

        //once the difficulty index reaches 4, bring it back to 0 creating a looping effect
        public void Difficulty()
        {
            // Steps through the array and wraps around: index 3, Extreme, goes to 4, Mr.White, and
            // 4 goes back to 0, Easy. The hard-coded 4 matches the five names.
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                if (difficultyIndex == 4)
                {
                    difficultyIndex = 0;
                    currentDifficulty = difficulty[difficultyIndex];
                }
                else
                {
                    difficultyIndex += 1;
                    currentDifficulty = difficulty[difficultyIndex];
                }
            }
        }

        //find the current selections and change the text on screen to reflect them
        public void Update()
        {
            // Redrawing the label every frame is what makes a Difficulty click show up on screen.
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                difficultyText.text = "Difficulty: " + currentDifficulty;
            }
        }

        //save the user's selections into a text file
        public void SaveSettings()
        {
            string filePath = Application.persistentDataPath + "/Settings.json";
            File.Create(filePath).Dispose();

            StreamWriter writer = new StreamWriter(filePath, false);
            // With \r\n line ends, HUD's Split() with no arguments breaks on both characters and
            // leaves an empty entry between values. Easy, True and False give Easy, empty, True,
            // empty, False, empty, empty, which is why HUD reads indices 0, 2 and 4.
            writer.NewLine = "\r\n";
            // The order difficulty, music, SFX is the order HUD expects. The bools are written as
            // True or False, and HUD compares them against True.
            writer.WriteLine(currentDifficulty);
            writer.WriteLine(musicOn);
            writer.WriteLine(SFXOn);
            writer.Close();
        }

        //determine which start screen the game should start on
        public void Continue()
        {
            // Saving before the scene switch lets the next scene's HUD read the current choices.
            SaveSettings();
            if (tutorialEnabled)
                SceneManager.LoadScene("Tutorial");
            else if (!tutorialEnabled)
                SceneManager.LoadScene("LevelOne");
        }
    }
}
