/*
 * Empty panel type deriving from ItemBase, listed in the component menu.
 */
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelBase")]
public class PanelBase : ItemBase
{

}
