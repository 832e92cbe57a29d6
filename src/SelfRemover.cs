/*
 * Destroys its GameObject unless kept alive: a positive time from ensureAlive(float) is counted
 * down first, and ensureAlive() grants one more frame.
 */
using UnityEngine;

public class SelfRemover : MonoBehaviour
{
    public int key = 0;
    private bool beEnsured = true;
    private float canAliveTime = -1;

    public SelfRemover()
    { }

    public void ensureAlive()
    {
        beEnsured = true;
    }
   
    public void ensureAlive(float time)
    {
        canAliveTime = time;
    }

	// Update is called once per frame
	void Update ()
    {
        if (canAliveTime > 0f) {
            canAliveTime -= Time.deltaTime;
            return;
        }

        // Starts true, so the object survives one frame after any countdown.
        if (beEnsured) {
            beEnsured = false;
            return;
        }

        Destroy(gameObject);
	}
}
