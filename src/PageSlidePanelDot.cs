/*
 * Sets the attached Image to full opacity when active and 0.23 alpha otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageSlidePanelDot : MonoBehaviour {

	public void Activate(bool val){
		Color c = GetComponent<Image> ().color;
		c.a = val ? 1.0f : 0.23f;
		GetComponent<Image> ().color = c;
	}
	
}
