/*
 * Holds inspector references to a player image and the experience and fame bars.
 */
using UnityEngine;
using Message;

[AddComponentMenu("UI/Panels/PanelPlayerInformationBar")]
class PanelPlayerInformationBar : PanelBase 
{
    public ItemImage itemImage;
    public ItemProgressBar expBar;
    public ItemProgressBar fameBar;
}
