/*
 * Reveals a string in a UI Text one character at a time, every timePerCharacter seconds, after
 * AddWriter sets the target and text. With invisibleCharacter set, the unrevealed rest is added in
 * a fully transparent color tag, so the layout stays fixed as letters appear. showAll writes the
 * whole string at once, and paused halts the reveal.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWriter : MonoBehaviour
{
    public bool showAll;

    Text uiText;
    string textToWrite;
    int characterIndex;
    float timePerCharacter;
    float timer;

    [HideInInspector]
    public bool finished;

    [HideInInspector]
    public bool paused;

    bool invisibleCharacter;


    public void AddWriter(Text uiText, string textToWrite, float timePerCharacter, bool invisibleChar)
    {
        this.uiText = uiText;
        this.textToWrite = textToWrite;
        this.timePerCharacter = timePerCharacter;
        invisibleCharacter = invisibleChar;
        characterIndex = 0;

        finished = false;
    }

    void Update()
    {
        // This path writes the full text every frame and never clears uiText.
        if (showAll)
        {
            if (uiText != null)
            {
                uiText.text = textToWrite;
                finished = true;
            }
        }
        else
        {
            if (uiText != null && paused == false)
            {
                timer -= Time.deltaTime;
                // The loop lets one long frame reveal several characters. From a timer of 0, a
                // 0.12 s frame at 0.05 per character reveals three characters and leaves 0.03.
                while (timer <= 0f)
                {
                    // Display Character
                    timer += timePerCharacter;
                    characterIndex++;
                    string text = textToWrite.Substring(0, characterIndex);
                    if (invisibleCharacter)
                    {
                        text += "<color=#00000000>" + textToWrite.Substring(characterIndex) + "</color>";
                    }
                    uiText.text = text;

                    if (characterIndex >= textToWrite.Length)
                    {
                        // Finished writing
                        finished = true;
                        // Clearing the target stops updates until AddWriter gives a new one.
                        uiText = null;
                        return;
                    }
                }
            }
        }
    }

    public void hardReset()
    {
        characterIndex = 0;
        // Marks the writer finished and clears its target without writing anything more.
        finished = true;
        uiText = null;
    }
}
