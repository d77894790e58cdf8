/*
 * Starts the menu music, scales the scene GUI and fades in from black over the first 0.5. Escape
 * quits the application.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    private float elapsedTime;

    private float transitionTime = 0.5f;

    private void Start()
    {
        SoundManager.Instance.SetBackgroundClip("Sounds/Music/Menu");

        Global.ScaleGui();
    }

    private void Update()
    {
        elapsedTime = elapsedTime + Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }

    private void OnGUI()
    {
        if (elapsedTime <= transitionTime)
            Global.ShadowBackground(1 - elapsedTime / transitionTime);
    }
}
