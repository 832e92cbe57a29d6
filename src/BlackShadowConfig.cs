/*
 * Shows the shadow object only at High quality, and then scales it to fixed sizes chosen by the
 * screen's width-to-height ratio.
 */
using UnityEngine;

public class BlackShadowConfig : MonoBehaviour {
    public GameObject shadowObj;

    void Start()
    {
        if (shadowObj == null)
            return;

        if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.High)
            shadowObj.SetActive(true);
        else
        {
            shadowObj.SetActive(false);
            return;
        }

        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float raot = screenWidth / screenHeight;
        float DefaultY = 2139f;
        float DfaultX = 0f;
        // For example, 1136x640 gives raot of about 1.775, which falls in the 1.7–1.8 band and
        // gives (2848, 2139). A ratio outside every band leaves X at 0.
        if (raot > 1.45f && raot < 1.55)
        {
            DfaultX = 2415.349f;
        }
        else if (raot > 1.3f && raot < 1.4f)
        {
            DfaultX = 2599.089f;
            DefaultY = 2566.993f;
        }
        else if (raot > 1.7f && raot < 1.8f)
        {
            DfaultX = 2848f;
        }
        else if (raot > 1.55f && raot < 1.65f)
        {
            DfaultX = 2570f;
        }
        else if (raot > 1.2f && raot < 1.3f)
        {
            DfaultX = 2025f;
        }
        Vector3 scale = new Vector3(DfaultX, DefaultY, 1);
        shadowObj.transform.localScale = scale;

    }

}
