/*
 * Points a DownloadTextureSDK at the image URL for the chosen card or bank type, then enables it.
 * The URL comes from gameState.eachLine: the twelve types in the switch map in order to entries
 * 107 through 118.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKDownloadImage : ActionBase
{
    public DownloadTextureSDK dTexture;
    public CardType Type;
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		
		// A type not listed here leaves dTexture.url as it was.
		switch(Type)
		{
			case CardType.Viettel:
				dTexture.url = gameState.eachLine[107];
			break;

			case CardType.Mobifone:
				dTexture.url = gameState.eachLine[108];
			break;

			case CardType.Vinaphone:
				dTexture.url = gameState.eachLine[109];
			break;

			case CardType.Bit:
				dTexture.url = gameState.eachLine[110];
			break;

			case CardType.Gate:
				dTexture.url = gameState.eachLine[111];
			break;

			case CardType.Vcoin:
				dTexture.url = gameState.eachLine[112];
			break;

			case CardType.Vietcombank:
				dTexture.url = gameState.eachLine[113];
			break;

			case CardType.Vietinbank:
				dTexture.url = gameState.eachLine[114];
			break;

			case CardType.Techcombank:
				dTexture.url = gameState.eachLine[115];
			break;

			case CardType.DongABank:
				dTexture.url = gameState.eachLine[116];
			break;

			case CardType.BIDV:
				dTexture.url = gameState.eachLine[117];
			break;

			case CardType.Agribank:
				dTexture.url = gameState.eachLine[118];
			break;
		}
		
		Debug.Log(dTexture.url);
		
		Debug.Log("dTexture.enabled: "+dTexture.enabled);
		
		dTexture.Type = Type;
		// Enabling comes last, after url and Type are assigned.
		dTexture.enabled = true;
	}
}
