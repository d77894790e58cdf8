using UnityEngine;

public class Splash : MonoBehaviour
{
	// Elapsed time for the whole scene
    private float elapsedTime;
	// Time to wait before leaving the scene
	private float waitTime = 2f;
	// Fade time for transition
	private float transitionTime = 0.5f;


	private void Start ()
	{
		// Initializes the achievements system
		AchievementManager.Instance.Load();
		
		// Sets the total play time to 0
		PlayerPrefs.SetFloat("TotalPlayTime", 0);
		
		Global.ScaleGui();
	}
 
	private void Update ()
	{	
		elapsedTime += Time.deltaTime;
		
		if (elapsedTime >= waitTime)
		{		
			Application.LoadLevel("Menu");
		}
	}
	
	private void OnGUI ()
	{
		if(elapsedTime <= transitionTime)
			Global.ShadowBackground(1f - elapsedTime / transitionTime);

		// Fades out over the last 0.5 s: at 1.75 s the shadow is 0.5, and it reaches 1 at 2 s when
		// Menu loads.
		if(elapsedTime >= waitTime - transitionTime)
			Global.ShadowBackground((elapsedTime - (waitTime - transitionTime)) / transitionTime);
	}
}
