/*
 * At startup, scales the screen so its height is at most 1024 while keeping the aspect ratio, then
 * goes fullscreen.
 */
using UnityEngine;

public class SetupResolution : MonoBehaviour {

	void Start () {
		// For example, at 1440x2560 the ratio is 0.4, giving 576x1024; at 720x1280 the ratio
		// exceeds 1, so it is clamped and the size stays 720x1280.
		float ratio = 1024f / Screen.height;
		if(ratio > 1) ratio =1;
		int width = (int)(Screen.width * ratio);
		int height = (int)(Screen.height * ratio);
		
		Screen.SetResolution(width,height,true,15);
	}
	
	void Update () {
	
	}
}
