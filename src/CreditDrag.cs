/*
 * Forwards NGUI press and drag events from this object to the ViewCredit on CreditsPanel, passing
 * only the press state and the vertical drag amount, and only while the object is enabled and
 * active.
 */
using UnityEngine;

public class CreditDrag : MonoBehaviour
{
    public GameObject CreditsPanel;
    void OnPress(bool pressed)
    {
        if (enabled && NGUITools.GetActive(gameObject) && CreditsPanel != null)
        {
            CreditsPanel.GetComponent<ViewCredit>().isPress = pressed;
        }
    }
    
    void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && CreditsPanel != null)
        {
            CreditsPanel.GetComponent<ViewCredit>().MoveDelta(delta.y);
        }
    }
}
