/*
 * Returns the bank screen to a blank state: clears the selected level, restores the highlighted
 * level button's color, empties all six inputs and hides the error label.
 */
using UnityEngine;
using HutongGames.PlayMaker;

// SDK Bank
[ActionCategory("SDK")]
public class SDKAwardResetBankScreen : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject[] levelButtons;
	
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject phoneNumberInput;
	
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject bankNameInput;
	
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountNumberInput;
	
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountNameInput;
	
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject bankBranchInput;
	
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject bankProvinceInput;
	
	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		Fsm.EventData.IntData = 0;
		
		for(int i = 0; i < levelButtons.Length; i ++)
		{
			UIButton button = levelButtons[i].Value.GetComponent<UIButton>();
			// A button whose default color equals its pressed color is the one SDKAwardChooseItem
			// highlighted; only the first such button found is reset.
			if(button.pressed == button.defaultColor)
			{
				int changeBtn = 0;
				// Its normal color is borrowed from a neighbour: the next button for index 0 and
				// the previous one otherwise. For example, button 0 takes its color from button 1,
				// and button 3 from button 2.
				changeBtn = i <= 0 ? i + 1 : i - 1;
				button.defaultColor = levelButtons[changeBtn].Value.GetComponent<UIButton>().defaultColor;
				button.UpdateColor(button.isEnabled);
				break;
			}
		}
		
		phoneNumberInput.Value.GetComponent<UIInput>().value = string.Empty;
		
		bankNameInput.Value.GetComponent<UIInput>().value = string.Empty;
		
		accountNumberInput.Value.GetComponent<UIInput>().value = string.Empty;
		
		accountNameInput.Value.GetComponent<UIInput>().value = string.Empty;
		
		bankBranchInput.Value.GetComponent<UIInput>().value = string.Empty;
		
		bankProvinceInput.Value.GetComponent<UIInput>().value = string.Empty;
		
		// Clearing the text as well as deactivating the label leaves no earlier error visible on
		// the reset screen.
		errorLabel.Value.GetComponent<UILabel>().text = string.Empty;
		errorLabel.Value.SetActive(false);
		
		Finish();
	}
}
