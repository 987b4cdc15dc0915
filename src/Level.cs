/*
 * One level entry parsed from JSON. The two sprites are properties, which JsonUtility does not
 * serialize, so they are filled in after loading.
 */
using System;
using UnityEngine;

[Serializable]
public class Level
{
	public string correctimage;
	public string wrongimage;
	public int type;
	public int id;
	public bool watchVideo;

	public Sprite correctSprite { get; set; }

	public Sprite wrongSprite { get; set; }

	public void TextureToSprite (Texture2D correctImage, Texture2D wrongImage)
	{
		correctSprite = Sprite.Create (correctImage, new Rect (0, 0, correctImage.width, correctImage.height), new Vector2 (0.5f, 0.5f));
		wrongSprite = Sprite.Create (wrongImage, new Rect (0, 0, wrongImage.width, wrongImage.height), new Vector2 (0.5f, 0.5f));
	}
}
