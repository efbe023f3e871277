/*
 * Requests the recent-game summary and colours each dot in spriteDots by whether tai won, in list
 * order. Each dot is renamed to "#" followed by its game id. The first entry gets the glow sprite
 * variant and the rest get the plain one.
 */
using System;
using System.Collections;
using HutongGames.PlayMaker;

public class TXWSGameHistory : TXWSBase
{
	public UISprite[] spriteDots;
	
	public string taiSpriteName;
	public string xiuSpriteName;
	public string taiGlowSpriteName;
	public string xiuGlowSpriteName;
	
	public override void OnEnter() 
	{
		service = "TaiXiuGameBrief";
		base.OnEnter();
	}
	
	protected override void ProcessIOError(string error)
	{
		
	}
	
	protected override void ProcessErrorResult(int code, string message)
	{
		
	}
	
	protected override void ProcessSuccessResult(IDictionary result)
	{
		IList list = (IList)result["history"];
		
		for (int i = list.Count, j = 0; j < i; j++)
		{
			IDictionary packet = list[j] as IDictionary;
			spriteDots[j].gameObject.name = "#"+packet["taiXiuId"];
			if (j == 0)
			{
				if (bool.Parse(packet["taiWin"].ToString()))
				{
					spriteDots[j].spriteName = taiGlowSpriteName;
				}
				else
				{
					spriteDots[j].spriteName = xiuGlowSpriteName;
				}
			}
			else
			{
				if (bool.Parse(packet["taiWin"].ToString()))
				{
					spriteDots[j].spriteName = taiSpriteName;
				}
				else
				{
					spriteDots[j].spriteName = xiuSpriteName;
				}
			}
		}
		
		// Finish runs only after a successful response; on errors nothing happens.
		Finish();
	}
}
