/*
 * Switches the bet controls on or off as a group from four flags. It shows or hides the objects,
 * enables or disables each button's collider, and paints two label sets in their normal green or
 * red, or a shared grey when off.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXEnableBet : ActionBase {
	
	public FsmBool EnableObj;
	[RequiredField]
	public GameObject[] Objs;

	public FsmBool EnableButton;
	[RequiredField]
	public UIButton[] buttons;
	
	public FsmBool EnableLabel;
    [RequiredField]
    public UILabel[] labels;

    public FsmBool EnableLabelHuy;
    [RequiredField]
    public UILabel[] lbHuys;
	
	public Color colorNormalGreen;
    public Color colorNormalRed;

    /// <summary>
    /// A grey of 93 of 255 per channel is used for every disabled label.
    /// </summary>
    Color colorDisable = new Color(93f / 255f, 93f / 255f, 93f / 255f);
	
	public override void OnEnter()
	{
		// EnableObj
		foreach (GameObject o in Objs) {
			o.SetActive(EnableObj.Value);
		}
		
		// EnableButton
		foreach (UIButton b in buttons) {
			// The collider decides whether the button takes clicks. In both branches the UIButton
			// component is toggled off and on after the collider change, so its OnDisable and
			// OnEnable run again.
			if(EnableButton.Value)
			{
                b.GetComponent<BoxCollider>().enabled = true;
				b.enabled = false;
				b.enabled = true;
			}
			else
			{
				b.GetComponent<BoxCollider>().enabled = false;
				b.enabled = false;
				b.enabled = true;
			}
		}
		
		// EnableLabel
		foreach(UILabel l in labels)
		{
			l.color = EnableLabel.Value ? colorNormalGreen : colorDisable;
			// gradientBottom is set along with color so a gradient label takes the same tint.
			l.gradientBottom = EnableLabel.Value ? colorNormalGreen : colorDisable;
		}

        foreach (UILabel l in lbHuys)
        {
            l.color = EnableLabelHuy.Value ? colorNormalRed : colorDisable;
            l.gradientBottom = EnableLabelHuy.Value ? colorNormalRed : colorDisable;
        }
		
		Finish();
	}
}
