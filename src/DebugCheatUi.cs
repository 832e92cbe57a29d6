/*
 * Toggles the debug console when a press lands in the top-left corner of the UI camera, once an
 * instance has registered itself in Start.
 */
using UnityEngine;
using Message;

public class DebugCheatUi : MonoBehaviour
{
    bool _enable = false;
    static DebugCheatUi instance = null;

    void Start()
    {
        DebugCheatUi.instance = this;
    }

    void OnGUI()
    {
    }

    static public void OnPress(Vector3 pos)
    {
        if (instance == null)
        {
            return;
        }

        // Screen y grows upward, so on a 1000x800 camera this means x < 100 and y > 720.
        if (pos.x < UICamera.currentCamera.pixelWidth * 0.1f
            && pos.y > UICamera.currentCamera.pixelHeight * 0.9f)
        {
            DebugConsole.IsOpen = !DebugConsole.IsOpen;
        }
    }

    bool inited = false;
    
    public static void init()
    {
    }
}
