/*
 * Shows or hides the notice indicator's GameObject through SetNewVisible.
 */
using UnityEngine;

public class NoticeNewButton : MonoBehaviour
{
    public Transform NoticeIndicator;

    public void SetNewVisible(bool flag)
    {
        NoticeIndicator.gameObject.SetActive(flag);
    }
}
