/*
 * Drives the loading scene. On Start it frees unused assets, forces a garbage collection, then
 * loads the scene named by nextLevel asynchronously.
 */
using UnityEngine;



public class LevelLoading :MonoBehaviour
{
    /// <summary>
    /// Loaded when nextLevel was never set.
    /// </summary>
    static string _levelNextString = "ui_001";
    public static string nextLevel
    {
        get { return _levelNextString; }
        set
        {
            Debug.Log("set next level to:" + value);
            _levelNextString = value;
        }
    }

    /// <summary>
    /// Awake runs before Start, so both settings apply before loading.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 30;
        NotificationManager.Instance.Init();
    }

    void Start()
    {
        LoadLevel();
    }

    void LoadLevel()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Debug.Log("load level:" + nextLevel);
        Application.LoadLevelAsync(nextLevel);
    }
}
