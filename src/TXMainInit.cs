/*
 * Prepares the main screen. It hides the confirm object and sets the service id. Depending on
 * whether the user is logged in, it enables or disables the bet and charge objects, the button
 * colliders and the label colours. Finally it clears the stage.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXMainInit : TXActionBase {
	
	[RequiredField]
	public GameObject ObjConfirm;
	
	[RequiredField]
	public GameObject ObjBetTai;
	
	[RequiredField]
	public GameObject ObjBetXiu;
	
	[RequiredField]
	public GameObject ObjCharge;

	[RequiredField]
    public UIButton[] buttons;

	[RequiredField]
    public UILabel[] labels;

	public Color colorNormalGreen;
    public Color colorNormalRed;
    public Color colorDisable;

	public override void OnEnter()
	{
		ObjConfirm.SetActive(false);
		
		gameState.serviceId = "10001";

        Debug.Log("Token: " + (string.IsNullOrEmpty(gameState.userInfo.token) ? "none" : "***"));

		if (!gameState.isLoggedIn) {
			ObjBetTai.SetActive(false);
			ObjBetXiu.SetActive(false);
			ObjCharge.SetActive(false);
			
			// Uses the same collider switch and component toggle as TXEnableBet, so the buttons
			// stop taking clicks.
			foreach (UIButton b in buttons) {
				b.GetComponent<BoxCollider>().enabled = false;
				b.enabled = false;
				b.enabled = true;
			}
			
			foreach(UILabel l in labels)
			{
				l.color = colorDisable;
			}
		}
		else {
			ObjBetTai.SetActive(true);
			ObjBetXiu.SetActive(true);
			ObjCharge.SetActive(true);
			
			foreach (UIButton b in buttons) {
				b.GetComponent<BoxCollider>().enabled = true;
				b.enabled = false;
				b.enabled = true;
			}
			
			// The second-to-last label is tinted red and the rest green; with 5 labels, index 3 is
			// red.
			for(int i=0; i<labels.Length; i++)
			{
				UILabel l = labels[i];
                l.color = i == labels.Length - 2 ? colorNormalRed : colorNormalGreen;
			}
		}

		// An empty stage is distinct from the "NONE" value that TXResetStage writes.
		taiXiuInfo.stage = string.Empty;
		
		Finish();
	}
}
