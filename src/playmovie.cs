/*
 * Holds a UITexture reference; its Start and Update do nothing.
 */
using UnityEngine;

public class playmovie : MonoBehaviour {
	public UITexture texture;
	 
	void Start () {
		
	}
	
	void Update () {
	}
}
