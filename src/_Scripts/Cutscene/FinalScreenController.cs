/*
 * Plays the game-over screen timelines and acts on menu buttons. buttonChoice stores the choice
 * and starts the exit timeline. ButtonDisapear, called afterwards, reads that stored choice:
 * "Quit" quits the application and "newGame" reloads scene index 0.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinalScreenController : MonoBehaviour
{
    public PlayableDirector director;

    public PlayableAsset introGameOver;
    public PlayableAsset outroGameOver;
    public PlayableAsset buttonExit;

    private string menuChoice;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void IntroGameOver()
    {
        director.Play(introGameOver);
    }

    public void OutroGameOver()
    {
        director.Play(outroGameOver); 
    }

    public void buttonChoice(string choice)
    {
        menuChoice = choice;
        director.Play(buttonExit);
    }

    public void newGame()
    {
        Debug.Log("Start new Game");
        SceneManager.LoadScene(0);
    }

    public void ExitGame()
    {
        Application.Quit();
        Debug.Log("Quit the game");
    }


    public void ButtonDisapear()
    {
        // If buttonChoice never ran, menuChoice is null. In that case, or for any other string, no
        // case matches and nothing happens.
        switch(menuChoice)
        {
            case "Quit":
                ExitGame();
                break;
            case "newGame":
                newGame();
                break;
        }
    }
   
}
