using UnityEngine;

/// <summary>
/// Sets the jackpot icon from the jackpot id; an id other than 301 to 303 leaves it unchanged.
/// </summary>
public class IngameUpdateJackpotIcon : ActionBase 
{
	
	public UISprite spriteIcon;
	
	public override void OnEnter()
	{
		base.OnEnter();
		switch (gameState.spinResult.idJackpot)
		{
		case 301:
			spriteIcon.spriteName = "p";
			break;
		case 302:
			spriteIcon.spriteName = "l";
			break;
		case 303:
			spriteIcon.spriteName = "t";
			break;
		}
		Finish();
	}
	
}
