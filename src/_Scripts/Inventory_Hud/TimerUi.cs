/*
 * Counts a mission time down while the game is not paused and shows it after "Arrival:" as minutes
 * and zero-padded seconds. initTimer starts it, and the default of -1 keeps Update idle until
 * then.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerUI : MonoBehaviour
{
    
    [HideInInspector]
    public float missionMintues;

    [HideInInspector]
    public float missionSeconds;
    [HideInInspector]
    public float missionTime = -1;
    public Text missionText;

    
    public void initTimer(int mintues, int seconds)
    {
        missionTime = mintues*60 + seconds;
    }

    // Update is called once per frame
    void Update()
    {
        if(GameController.instance.isPaused == false)
        { 

            // Once missionTime goes below zero, the display reads 0:00 and stops updating.
            if (missionTime >= 0)
            {
                missionTime -= Time.deltaTime;
                var displayTime = Mathf.Max(missionTime, 0f);
                var mintues = (int)displayTime / 60;
                // With 125.7 seconds left, this gives 2 minutes and floor(5.7) = 5, shown as 2:05.
                var seconds = Mathf.Floor(displayTime - (mintues * 60));
                
                if (seconds < 10)
                {
                    missionText.text = "Arrival: " + mintues + ":0" + seconds;
                }
                else
                {
                    missionText.text = string.Format("Arrival: {0}:{1}", mintues,seconds);
                }
            }
        }
    }
}
