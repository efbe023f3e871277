using UnityEngine;

/// <summary>
/// Sets the jackpot icon from the jackpot id; an id other than 0 to 2 leaves it unchanged.
/// </summary>
public class IngameUpdateJackpotIcon : ActionBase 
{
	
	public UISprite spriteIcon;
	
	public override void OnEnter()
	{
		base.OnEnter();
		switch (gameState.spinResult.idJackpot)
		{
		case 0:
			spriteIcon.spriteName = "p";
			break;
		case 1:
			spriteIcon.spriteName = "l";
			break;
		case 2:
			spriteIcon.spriteName = "t";
			break;
		}
		Finish();
	}
	
}
