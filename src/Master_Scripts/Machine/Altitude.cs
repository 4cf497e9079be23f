/*
 * Clamps height to 0..heightCap each frame, moves the dial vertically in proportion to it, and
 * shows it as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Altitude : MonoBehaviour
{
    public Text altiduteText;
    public int heightCap; 
    public int height;
    public Image backgroundImage;
    public Image DialImage;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(height > heightCap)
        {
            height = heightCap;
        }

        if(height < 0)
        {
            height = 0;
        }
        float padding = Screen.height * (.11f);
        // A 1000-pixel screen gives 110 padding, so height 50 of 100 puts the dial at 390 + 110 =
        // 500.
        float dialHeight = (Screen.height - (padding * 2)) * ((float)height / (float)heightCap);
        DialImage.transform.position = new Vector3(DialImage.gameObject.transform.position.x, dialHeight + padding);
        altiduteText.text = height + " feet";
    }
}
