/*
 * Holds inspector references to a term entry's label and icon sprite, with no logic.
 */
using UnityEngine;

public class NoticeTermItem : MonoBehaviour
{
    public UILabel TermLabel;

    public UISprite Icon;
}
