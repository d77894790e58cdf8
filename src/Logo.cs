/*
 * Shows the logo scene for 1.5 of time, then loads Splash. It fades in from black over the first
 * 0.5 and fades back to black over the last 0.5.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
    private float elapsedTime;

    private float waitTime = 1.5f;
    private float transitionTime = 0.5f;

    private void Start()
    {
        // A value of -1 is SleepTimeout.NeverSleep, which keeps the screen on.
        Screen.sleepTimeout = -1;

        Global.ScaleGui();
    }

    private void Update()
    {
        elapsedTime = elapsedTime + Time.deltaTime;
        if (elapsedTime >= waitTime)
            Application.LoadLevel("Splash");
    }

    private void OnGUI()
    {
        if (elapsedTime <= transitionTime)
            Global.ShadowBackground(1 - (elapsedTime / transitionTime));
        if (elapsedTime >= waitTime - transitionTime)
            Global.ShadowBackground((elapsedTime - (waitTime - transitionTime)) / transitionTime);
    }
}
