/*
 * Hides a grid cell: Dispose detaches the animator controller and deactivates the object, and
 * DisposeStarAnimator logs first and then does the same.
 */
using UnityEngine;

public class PhotoContainer : MonoBehaviour 
{
	public int column;
	public int row;
	
	public void DisposeStarAnimator(float theValue){
		Debug.Log("Dispose star");
		Dispose(theValue);
	}
	
	
	public void Dispose(float theValue){
		gameObject.GetComponent<Animator>().runtimeAnimatorController = null; 
		gameObject.SetActive (false);
	}
}
