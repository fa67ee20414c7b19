/*
 * Drives the in-game HUD. Start resets the time scale and the alive flag and publishes the static
 * instance; Update writes the saved lion level to the label every frame. Button handlers switch
 * panels, pause and resume by setting Time.timeScale, toggle the minimap, task box and hint, and
 * reload scenes. Pausing, opening the minimap and opening the hint each request an ad through
 * ADManager first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class CanvasHandler : MonoBehaviour { 
    public static CanvasHandler instanceOfCanvasHandler;
    //Reference MiniMap
    public GameObject minimapCamera;
    public GameObject pausePanel;
    public GameObject hintPanel;
    public GameObject[] uiPanels;
    public Text lionValue;

    public int i;

     public GameObject TaskBox;
    // Use this for initialization
    void Start() {
       		Time.timeScale = 1;
		StaticVariables.isAlive = true;
		instanceOfCanvasHandler = this;
       pausePanel.SetActive(false);

       // Toggles rather than sets, so the minimap starts in the opposite state to its scene
       // setting.
       minimapCamera.SetActive(!minimapCamera.activeSelf);

       SetUIPanel(0);
       hintPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        lionValue.text=""+PlayerPrefs.GetInt("leveloflion");
    }
    public void miniMap()
    {
        minimapCamera.SetActive(!minimapCamera.activeSelf);
        // Opening the minimap shows panel 1 and freezes time; closing it shows panel 0 and sets
        // the scale back to 1.
        if (minimapCamera.activeSelf == true)
        {
            SetUIPanel(1);
            ADManager._instance.ShowInsertOfPause(1.2f,false);
            Time.timeScale = 0;
            return;
        }
        SetUIPanel(0);
        Time.timeScale = 1;
        
    
    }


    /// <summary>
    /// Only the panel at index value stays active; a value outside the array hides all of them.
    /// </summary>
    public void SetUIPanel(int value)
    {
        for (int i = 0; i < uiPanels.Length; i++)
        {
            if (i == value)
            {
                uiPanels[i].SetActive(true);
            }
            else
            {
                uiPanels[i].SetActive(false);
            }
        }
    
    }

    //Show pause canvas
    public void pause()
    {

        ADManager._instance.ShowInsertOfPause(1.2f,false);
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        // Counts pause presses; the loop variable in SetUIPanel is a separate local of the same
        // name.
        i++;
    }
    
    //Resume the game
    public void resume()
    {
        
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }
    
    //Load the same scene
    public void restart()
    {
         // Reloads the current scene by build index; Start there sets timeScale back to 1 even if
         // the game was paused.
         Application.LoadLevel (Application.loadedLevel);

    }
    //Main menu
    public void MainMenu()
    {
        Application.LoadLevel (0);
    }

    public void CloseTask()
    {
        if(TaskBox.activeSelf)
        {
            TaskBox.SetActive(false);
        }
        else
        {
            TaskBox.SetActive(true);
        }
        
        
        
     }

    /// <summary>
    /// Shows the hint without changing the time scale, so the game keeps running behind it.
    /// </summary>
    public void ShowHint()
    {
        ADManager._instance.ShowInsertOfPause(1.2f,false);

        hintPanel.SetActive(true);
    }

    public void CloseShowHint()
    {
        hintPanel.SetActive(false);
    }
}
