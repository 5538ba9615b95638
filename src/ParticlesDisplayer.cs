/*
 * Places a UI image: reset to its anchor at scale 3.2 by 1.8, or moved to a world point.
 */
using UnityEngine;

public class ParticlesDisplayer : MonoBehaviour {

	public RectTransform imageTransform;
	
	public void ResetPosition(){
		
		imageTransform.anchoredPosition= Vector2.zero;
		imageTransform.localScale=new Vector2(3.2f,1.8f);
}
	
	public void MoveToPosition(Vector3 pos)
	{
		imageTransform.position = pos;
	}
}
