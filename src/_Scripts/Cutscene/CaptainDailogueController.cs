/*
 * Shows captain dialogue through a TextWriter, then plays an outro timeline. initText queues the
 * text paused and playText starts it. Once the writer finishes, Update counts down lifeSpan
 * seconds and starts the outro once. FinishedOutro then destroys the object.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class CaptainDailogueController : MonoBehaviour
{

    public TextWriter textWriter;
    public Text uiText;

    private float currentCount;
    private bool playOutro;

    public PlayableDirector director;
    public PlayableAsset outro;

    public void initText(string txt, float timePerChar, bool invisableChar, float lifeSpan)
    {
        currentCount = lifeSpan;
        textWriter.paused = true;
        textWriter.AddWriter(uiText, txt, timePerChar, invisableChar);

    }

    // Update is called once per frame
    void Update()
    {
        if(textWriter.finished)
        {
            currentCount -= Time.deltaTime;
            if(currentCount <= 0 && !playOutro)
            {
                
                // The flag stops the outro from restarting on later frames while the counter stays
                // at or below zero.
                playOutro = true;
                OutroCaptain();
            }
        }
    }

    public void playText()
    {
        textWriter.paused = false;
    }

    public void OutroCaptain()
    {
        director.Play(outro);
    }

    public void FinishedOutro()
    {
        Destroy(gameObject);
    }
}
