using UnityEngine;

/// <summary>
/// The story cards shown before the first tutorial step. Each child of the prefab is one card; a
/// tap shows the next one, and after the last the cards close and the player goes home, where
/// EventManage goes on with the camera's entry into the scene.
/// </summary>
public class CardEvent : MonoBehaviour
{
    private bool _cardEventStart;
    private int _cardIndex;

    /// <summary>
    /// True while the cards are showing; setting it true shows the first card.
    /// </summary>
    public bool SetCardEventStart
    {
        get { return _cardEventStart; }
        set
        {
            _cardEventStart = value;
            gameObject.SetActive(value);
            if (value)
            {
                ShowCard(0);
            }
        }
    }

    private void ShowCard(int index)
    {
        _cardIndex = index;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index);
        }
    }

    private void OnClick()
    {
        if (!_cardEventStart)
        {
            return;
        }
        if (_cardIndex + 1 < transform.childCount)
        {
            ShowCard(_cardIndex + 1);
            return;
        }
        SetCardEventStart = false;
        EventState.Instance.SetCardEventFinish = false;
        // The tutorial takes its first step in this scene (which ends the login's call for it), then goes on at home.
        EventManage.Instance.Update();
        Level.OnBackHome();
    }
}
