/*
 * Sets the bar's fill amount once, then recolours it every frame according to how full it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillBar : MonoBehaviour
{
    public Image Amount;

    public Color goodCondition;
    public Color okayCondition;
    public Color badCondition;

    public void init(float startingAmount)
    {
        Amount.fillAmount = startingAmount;
    }
    // Update is called once per frame
    void Update()
    {
        // For example, 0.8 uses goodCondition, 0.5 uses okayCondition, and 0.2 or below uses
        // badCondition.
        if(Amount.fillAmount > .6)
        {
            Amount.color = goodCondition;
        }
        else if(Amount.fillAmount <= .6 && Amount.fillAmount > .2)
        {
            Amount.color = okayCondition;
        }
        else
        {
            Amount.color = badCondition;
        }
    }
}
