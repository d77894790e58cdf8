using UnityEngine;

public class Options : MonoBehaviour
{
	// Elapsed time for the whole scene
	private float elapsedTime;
	// Current selected thumb
	private Transform currentThumb;
	// Selected tag
	private Transform selectedTag;
	// Fade time for transition
	private float transitionTime = 0.5f;
	// Number of achievement to unlock a new background
	private int countToUnlock = 10;
	// Selected tag position offset
	private Vector3 stampOffSet = new Vector3(0.1f, -0.25f, -1f);

	private void Start ()
	{
		// Gets the selected thumb according to the player prefs
		string thumbName = "Thumb" + PlayerPrefs.GetString("CurrentBackground", "Background1").Substring(10);
		// The saved value is "Background" plus a number, and Substring(10) drops that ten-letter
		// prefix, so "Background3" selects "Thumb3".
		currentThumb = GameObject.Find(thumbName).transform;
		
		// Gets the selected tag
		selectedTag = GameObject.Find("SelectedTag").transform;
		
		// Places the selected tag on the current thumb
		selectedTag.position = currentThumb.position + stampOffSet;
		
		// Updates the thumbs materials based according to the different background unlocked
		for (int i = 1; i < 7; i++)
		{
			// Background i needs (i - 1) * 10 achievements. Thumb 1 always gets its material,
			// thumb 2 needs 10 and thumb 6 needs 50.
			if (AchievementManager.Instance.UnlockedCount >= (i - 1) * countToUnlock)
			{
				GameObject.Find("Thumb" + i).renderer.material = (Material)Resources.Load("Thumbs/Materials/BackgroundThumb" + i, typeof(Material));
			}
		}
		
		Global.ScaleGui();
	}

	private void Update ()
	{
		elapsedTime += Time.deltaTime;
		
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			Debug.DrawRay(ray.origin, ray.direction * 100, Color.red, 5);
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				SelectThumb(hit.transform);
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevelAsync("Menu");
	}
	
	private void SelectThumb (Transform selectedThumb)
	{
		// Anything the ray hits must be named "Thumb" followed by a number, or Substring or
		// int.Parse throws. The unlock rule from Start is checked again, so a locked background
		// can't be chosen.
		if (currentThumb != selectedThumb && AchievementManager.Instance.UnlockedCount >= (int.Parse(selectedThumb.name.Substring(5)) - 1) * countToUnlock)
		{
			currentThumb = selectedThumb;
			
			selectedTag.position = selectedThumb.position + stampOffSet;
			selectedTag.animation.Play();
			
			// Stored in the same "Background" plus number form that Start parses.
			PlayerPrefs.SetString("CurrentBackground", "Background" + currentThumb.name.Substring(5));
		}
	}
	
	private void OnGUI ()
	{
		if(elapsedTime <= transitionTime)
			Global.ShadowBackground(1f - elapsedTime / transitionTime);
	}
}
