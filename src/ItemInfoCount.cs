/*
 * Badge showing the number, "999+" above 999, or "!" when asked; it hides when the number is zero
 * or below, even with the mark.
 */
using UnityEngine;

public class ItemInfoCount:MonoBehaviour 
{
    public UILabel LabelCount;
    public void SetInfo(int number,bool useClaimMark = false)
    {
        if (useClaimMark)
        {
            LabelCount.text = "!";
        }
        else
        {
            LabelCount.text = number > 999 ? "999+" : number.ToString() ;
        }
        gameObject.SetActive(number > 0);
    }
}
