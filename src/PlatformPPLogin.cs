/*
 * Splash step: after 1.5 seconds the logo is hidden, the camera turns black and PlatformManager
 * shows login, then 0.5 seconds later the loading label, hidden in Start, appears.
 */
using UnityEngine;
using System.Collections;

public class PlatformPPLogin : MonoBehaviour {
    public Camera camera;
    public UILabel LabelLoading;

    public UITexture logo;

    void Start() {
        LabelLoading.gameObject.SetActive(false);
        StartCoroutine(ShowLogin());
    }

    private IEnumerator ShowLogin() {
        yield return new WaitForSeconds(1.5f);
        logo.gameObject.SetActive(false);
        camera.backgroundColor = Color.black;
        // For PP SDK
        PlatformManager.Instance.ShowLogin();
        yield return new WaitForSeconds(0.5f);
        LabelLoading.gameObject.SetActive(true);
    }
}
