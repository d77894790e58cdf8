/*
 * On screens scaled to 0.75 or less, every GUIText's font is replaced with the same-named font
 * under Fonts/Small. Its material is also replaced unless the material name contains "Material".
 */
using System;
using UnityEngine;

public static class Tool
{
	public static void ScaleFont()
	{
		if(Global.ScreenScale <= 0.75f)
		{
			foreach(GUIText text in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			{
				string fontName = text.font.name;
				text.font = (Font)Resources.Load("Fonts/Small/" + fontName, typeof(Font));

				if(!text.material.name.Contains("Material"))
				{
					Debug.Log("Fonts/Small/" + fontName);
					text.material = (Material)Resources.Load("Fonts/Small/Materials/" + fontName, typeof(Material));
				}
			}
		}
	}
}
