/*
 * When keyCode is released, sends OnPress(false) and then OnClick to this object's components, but
 * only if ownerScreen is set, no UI input has focus, and ownerScreen is the top of
 * MainCreateScreen.screenStack.
 */
using System;
using UnityEngine;

public class MyButtonKeyBinding : MonoBehaviour
{
	#region Public properties
	
	public KeyCode keyCode = KeyCode.None;		// Key that will trigger the binding
	// Screen mà chứa component này
	public GameObject ownerScreen;
	#endregion
	
	#region Public methods
	
	void Update(){
		if(keyCode!=KeyCode.None && ownerScreen!=null && !UICamera.inputHasFocus)
		{
			if (Input.GetKeyDown(keyCode) && ownerScreen.Equals(MainCreateScreen.screenStack.Peek()))
			{
			}
			if (Input.GetKeyUp(keyCode) && ownerScreen.Equals(MainCreateScreen.screenStack.Peek()))
			{
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	#endregion
	
}
