/*
 * Escape toggles a pause state kept in isPaused. Pausing shows the pause text and five menu
 * buttons, unlocks the cursor and sets Time.timeScale to 0. Escape again, or the Resume method,
 * hides them, relocks the cursor and sets the time scale back to 1. ViewControls swaps the menu
 * buttons for the controls text and back button, and ExitControls swaps them back. Enemy movement,
 * spawning and firing elsewhere in the game run only while Time.timeScale equals 1, so the zero
 * scale is what halts play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
public class PauseMenu : MonoBehaviour
{
    public bool isPaused;
    public TextMeshProUGUI pauseText;
    public Button resume;
    public Button saveButton;
    public Button loadButton;
    public Button controlsButton;
    public Button mainMenuButton;
    public TextMeshProUGUI controlsText;
    public Button back;

    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale is global and keeps its value across scene loads, so this resets it in
        // case the scene was entered while paused.
        Time.timeScale = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPaused)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                pauseText.gameObject.SetActive(true);
                resume.gameObject.SetActive(true);
                saveButton.gameObject.SetActive(true);
                loadButton.gameObject.SetActive(true);
                controlsButton.gameObject.SetActive(true);
                mainMenuButton.gameObject.SetActive(true);
                Cursor.lockState = CursorLockMode.None;
                isPaused = true;
                // Update still runs at a zero time scale, so the Escape check in the else branch
                // keeps working while paused.
                Time.timeScale = 0;
            }
        }
        else if (isPaused)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // These are the same steps as Resume, so a change to either must be made in both.
                Time.timeScale = 1f;
                pauseText.gameObject.SetActive(false);
                resume.gameObject.SetActive(false);
                saveButton.gameObject.SetActive(false);
                loadButton.gameObject.SetActive(false);
                controlsButton.gameObject.SetActive(false);
                mainMenuButton.gameObject.SetActive(false);
                // Relocks the cursor to the screen centre for the mouse-look in Player.
                Cursor.lockState = CursorLockMode.Locked;
                isPaused = false;
            }
        }
    }

    //exits out of pause menu
    public void Resume()
    {
        Time.timeScale = 1f;
        pauseText.gameObject.SetActive(false);
        resume.gameObject.SetActive(false);
        saveButton.gameObject.SetActive(false);
        loadButton.gameObject.SetActive(false);
        controlsButton.gameObject.SetActive(false);
        mainMenuButton.gameObject.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        isPaused = false;
    }

    //turn on controls window
    public void ViewControls()
    {
        resume.gameObject.SetActive(false);
        saveButton.gameObject.SetActive(false);
        loadButton.gameObject.SetActive(false);
        controlsButton.gameObject.SetActive(false);
        mainMenuButton.gameObject.SetActive(false);
        controlsText.gameObject.SetActive(true);
        back.gameObject.SetActive(true);
    }

    //turn off controls window
    public void ExitControls()
    {
        resume.gameObject.SetActive(true);
        saveButton.gameObject.SetActive(true);
        loadButton.gameObject.SetActive(true);
        controlsButton.gameObject.SetActive(true);
        mainMenuButton.gameObject.SetActive(true);
        controlsText.gameObject.SetActive(false);
        back.gameObject.SetActive(false);
    }
}
