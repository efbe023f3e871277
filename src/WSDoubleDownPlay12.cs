/*
 * Plays one double-down round in which the player picks Pig or the other side. In room 0 the round
 * is resolved locally. The last win is taken from chips, then a 30% roll either doubles it and
 * credits it back or zeroes it. Progress is saved in PlayerPrefs and winEvent or loseEvent fires.
 * In other rooms it builds the DoubleDownPlay service path from the token, double-down id and
 * choice, then calls base.OnEnter; the Process overrides handle the reply. Either way,
 * CalculateZRotation picks a highlight position and an angle matching the outcome.
 */
using UnityEngine;
using System.Collections;
using Procurios.Public;
using HutongGames.PlayMaker;
using System.Collections.Generic;

public class WSDoubleDownPlay12 : WSBase 
{
	[RequiredField]
	public GameObject[] spriteHls;	
	
	[RequiredField]
	public FsmString Choice;
	
	[RequiredField]
	public FsmString WinChip;
	
	[RequiredField]
	public FsmInt Round;
	
	[RequiredField]
	public FsmInt PositionHl;
	
	[RequiredField]
	public FsmFloat ZRotation;
	
	[RequiredField]
	public FsmEvent winEvent;
	
	[RequiredField]
	public FsmEvent loseEvent;
	
	[RequiredField]
	public FsmEvent failEvent;
	
	private int _choice;
	/// <summary>
	/// Black positions are even and red ones odd. A Pig win or a non-Pig loss draws from the black
	/// list.
	/// </summary>
	private int [] _indexBlack = new int[4] {0, 2, 4, 6};
	private int [] _indexRed = new int[4]{1, 3, 5, 7};
	
	public override void OnEnter ()
	{		
		foreach(GameObject obj in spriteHls)
		{
			obj.SetActive(false);
		}
		
		if(gameState.roomId == 0)
		{
			// The stake leaves the balance first and a win adds back double, so a 500 stake ends
			// 500 higher on a win and 500 lower on a loss.
			gameState.userInfo.chips -= gameState.lastWinChip;
			// PlayerPrefs stores ints, so the long balance is cast down.
			PlayerPrefs.SetInt ("free/chips", (int)gameState.userInfo.chips);
			
			int round = PlayerPrefs.GetInt("RoundDD");
			Round.Value = round + 1;
			PlayerPrefs.SetInt("RoundDD", Round.Value);
			
			gameState.roundDoubleDown = Round.Value;
			
			// This yields 0 to 99, so only values 0–29 win, a 30% chance.
			int chance = UnityEngine.Random.Range(0, 100);
			
			if(chance < 30)
			{			
				WinChip.Value = (gameState.lastWinChip * 2).ToString();
				
				gameState.lastWinChip = long.Parse(WinChip.Value);
				
				gameState.userInfo.chips += gameState.lastWinChip;
				PlayerPrefs.SetInt ("free/chips", (int)gameState.userInfo.chips);
				
				if(Choice.Value == "Pig")
				{
					CalculateZRotation(true);
				}
				else
				{					
					CalculateZRotation(false);
				}
				DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId, Round.Value, gameState.lastWinChip / 2, gameState.lastWinChip, gameState.userInfo.chips);
				
				Fsm.Event(winEvent);
				Finish();
			}
			else
			{
				if(Choice.Value == "Pig")
				{
					CalculateZRotation(false);
				}
				else
				{					
					CalculateZRotation(true);
				}
				DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId, Round.Value, gameState.lastWinChip, 0, gameState.userInfo.chips);
				
				WinChip.Value = "0";
				gameState.lastWinChip = 0;
				
				Fsm.Event(loseEvent);
				Finish();
			}
			Finish();
			return;
		}
		
		
		// The request encodes Pig as 0 and any other choice as 1.
		_choice = Choice.Value == "Pig" ? 0 : 1;

		
		service = "DoubleDownPlay/" + gameState.userInfo.token + "/" + gameState.doubledownId + "/" + _choice;
		
		base.OnEnter();
	}
	
	protected override void ProcessIOError (string error)
	{
		DeltaDNAManager.Error(gameState.roomId, error, DeltaDNAManager.ErrorAction.DOUBLEDOWN);

		MessageBox.ShowNotification (error);
		Fsm.Event(failEvent);
	}
	
	protected override void ProcessErrorResult (int code, string message)
	{
		DeltaDNAManager.Error(gameState.roomId, code, message, DeltaDNAManager.ErrorAction.DOUBLEDOWN);

		MessageBox.ShowNotification (message);
		Fsm.Event(failEvent);
	}
	
	protected override void ProcessSuccessResult (IDictionary result)
	{
		if(result != null)
		{
			if(result.Contains ("chips"))
			{
				// Win and round are read from the same reply, each parsed from its string form.
				gameState.userInfo.chips = long.Parse (result["chips"].ToString ());
				
				WinChip.Value = result["win"].ToString();
				
				// Reported before lastWinChip is replaced, so the call receives the old stake and
				// the new win together.
				DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId, Round.Value, gameState.lastWinChip, long.Parse (WinChip.Value), gameState.userInfo.chips);
				gameState.lastWinChip = long.Parse (WinChip.Value);
				
				
				Round.Value = int.Parse(result["round"].ToString());
				gameState.roundDoubleDown = Round.Value;
				
				if(long.Parse (WinChip.Value) > 0)
				{
					if(Choice.Value == "Pig")
					{
						CalculateZRotation(true);
					}
					else
					{					
						CalculateZRotation(false);
					}
					
					Fsm.Event(winEvent);
					
					Finish();
				}
				else
				{
					if(Choice.Value == "Pig")
					{
						CalculateZRotation(false);
					}
					else
					{					
						CalculateZRotation(true);
					}
					
					Fsm.Event(loseEvent);
					
					Finish();
				}
			}
		}
		
		
		Finish();
	}
	
	private void CalculateZRotation(bool isPig)
	{
		// Range(0, 4) picks one of the four entries in the chosen colour list.
		PositionHl.Value = !isPig ? _indexRed[UnityEngine.Random.Range(0, 4)] : _indexBlack[UnityEngine.Random.Range(0, 4)];
		
		// Each position maps to an angle inside roughly its own 45-degree sector. For example,
		// position 2 gets a whole angle from 95 to 129, since the int overload excludes the
		// maximum.
		switch(PositionHl.Value)
		{
			case 0:
			ZRotation.Value = UnityEngine.Random.Range(5, 37);
			break;
			
			case 1:			
			ZRotation.Value = UnityEngine.Random.Range(50, 85);
			break;
			
			case 2:
			ZRotation.Value = UnityEngine.Random.Range(95, 130);
			break;
			
			case 3:
			ZRotation.Value = UnityEngine.Random.Range(140, 175);
			break;
			
			case 4:
			ZRotation.Value = UnityEngine.Random.Range(185, 220);
			break;
			
			case 5:
			ZRotation.Value = UnityEngine.Random.Range(230, 265);
			break;
			
			case 6:
			ZRotation.Value = UnityEngine.Random.Range(275, 310);
			break;
			
			case 7:
			ZRotation.Value = UnityEngine.Random.Range(320, 355);
			break;
		}
	}
}
