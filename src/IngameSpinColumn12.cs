/*
 * Scrolls one reel column of four slots downward in fixed update. Each slot that passes the bottom
 * limit wraps back to the top. While the column spins, wrapped slots get random icons. Once
 * needStop is set for this column, wrapped slots 1–3 take icons from the spin result until setSlot
 * reaches 3. When slot 0 then wraps, all slots snap to their origins and the result icons and
 * highlights are written again. stopEvent then fires and the action finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using HutongGames.PlayMaker;

public class IngameSpinColumn12 : IngameSpinBase 
{
	
	
	[RequiredField]
	public FsmFloat topLimit = 325f;

	[RequiredField]
	public FsmFloat bottomLimit = -315f;

	[RequiredField]
	public FsmFloat speed = 4.5f;
	
	[RequiredField]
	public FsmEvent stopEvent;
	
	protected Transform[] transSlots;
	protected UISprite[] spriteBgHighlights;
	protected UISpriteAnimation[] animBgHighlights;
	protected IconFrame[] iconFrames;
	protected Vector3[] origins;
	protected UISprite[] spriteIcons;
	protected Vector3 topLimitPos;
	protected float fbottomLimit;
	protected float fSpeed;
	protected int colId;

	public override void Awake()
	{
		base.Awake();
		
		Fsm.HandleFixedUpdate = true;
	}

	protected int setSlot;
	
	protected ArrayList columnData = null;
	
	#region Actions Callback
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		// Lookups run once per action instance; later entries only reset the stop state.
		if(transSlots == null)
		{
			transSlots = new Transform[4];
			spriteBgHighlights = new UISprite[4];
			animBgHighlights = new UISpriteAnimation[4];
			iconFrames = new IconFrame[4];
			origins = new Vector3[4];
			spriteIcons = new UISprite[4];
			for(int i = 0; i < 4; ++i)
			{
				transSlots[i] = Owner.gameObject.transform.Find("Slot " + i);
				// Slot 0 gets no highlight lookup, so the three highlight arrays stay null at
				// index 0.
				if(i != 0)
				{
					Transform bg = transSlots[i].FindChild("bg-hilight");
					spriteBgHighlights[i] = bg.GetComponent<UISprite>();
					animBgHighlights[i] = bg.GetComponent<UISpriteAnimation>();
					iconFrames[i] = bg.GetComponent<IconFrame>();
				}					
				spriteIcons[i] = transSlots[i].FindChild("icon").GetComponent<UISprite>();
				origins[i] = transSlots[i].localPosition;
			}
			
			topLimitPos = new Vector3(transSlots[0].localPosition.x, topLimit.Value, transSlots[0].localPosition.z);
			fbottomLimit = bottomLimit.Value;
			fSpeed = speed.Value;
			// Owner names are 1-based column numbers, so an owner named "1" maps to index 0 in
			// needStop and in the result slots.
			colId = int.Parse(Owner.name) - 1;
		}
				
		setSlot = 0;
		columnData = null;
		

	}
	
	public override void OnFixedUpdate()
	{
		base.OnFixedUpdate();
		
		// Distance per physics step: at speed 4.5 and a 0.02 s step, each slot moves 0.09 units
		// down.
		Vector3 speeds = Vector3.down * Time.fixedDeltaTime * fSpeed;

		for(int i = 0; i < 4; ++i)
		{
			Transform trans = transSlots[i];
			if(trans == null)
			{
				Debug.Log("trans Slots: " + i);
			}
			if(trans.localPosition.y <= fbottomLimit)
			{
				if(i == 0)
				{	
					// Stopping waits for slot 0 to wrap after all three result icons are placed,
					// so the top slot is the last to pass.
					if(setSlot == 3 && needStop[colId])
					{
						for(int j = 0; j < 4; ++j)
						{
							transSlots[j].localPosition = origins[j];
						}
						needStop[colId] = false;
						// Each result column lists three icon ids for slots 1–3; entry j-1 belongs
						// to slot j.
						columnData = (ArrayList)gameState.spinResult.slots[colId];
						for(int j = 1; j < 4; ++j)
						{
							spriteIcons[j].spriteName = columnData[j - 1].ToString();
							spriteIcons[j].MakePixelPerfect();
							int num = int.Parse (columnData[j - 1].ToString());
							
							// Ids 1 to 3 get animated highlight frames with IconFrame enabled.
							// Higher ids use the id plus "h" as a static sprite with IconFrame
							// disabled.
							if (num <= 3)
							{
								if (j > 0)
								{
									switch (num)
									{
									case 1:
										spriteBgHighlights[j].spriteName = "dragon_00000";
										animBgHighlights[j].namePrefix = "dragon_000";
										break;
									case 2:
										spriteBgHighlights[j].spriteName = "monkey_00000";
										animBgHighlights[j].namePrefix = "monkey_000";
										break;
									case 3:
										spriteBgHighlights[j].spriteName = "tiger_00000";
										animBgHighlights[j].namePrefix = "tiger_000";
										break;
									}
									iconFrames[j].enabled = true;
								}									
							}
							else
							{
								if (j > 0)
								{
									spriteBgHighlights[j].spriteName = columnData[j - 1] + "h";
									iconFrames[j].enabled = false;
								}									
							}									
						}		
						Fsm.Event(stopEvent);
						Finish();
						return;
					}
					
					// The int overload of Random.Range excludes the maximum, so random filler ids
					// run from 1 to 12.
					int randNum = UnityEngine.Random.Range(1, 13);
					spriteIcons[i].spriteName = randNum.ToString();
					spriteIcons[i].MakePixelPerfect();
				}
				else if(!needStop[colId])
				{
					int randNum = UnityEngine.Random.Range(1, 13);
					spriteIcons[i].spriteName = randNum.ToString();
					spriteIcons[i].MakePixelPerfect();
				}
				else
				{
					// Each wrap of a lower slot writes one result icon until three are placed;
					// after that, wrapped slots keep their icons.
					if(setSlot < 3) {
						if(columnData == null) {
							columnData = (ArrayList)gameState.spinResult.slots[colId];
						}
						spriteIcons[i].spriteName = columnData[i - 1].ToString();
						spriteIcons[i].MakePixelPerfect();
						int num = int.Parse (columnData[i - 1].ToString());
						
						if (num <= 3)
						{
							if (i > 0)
							{
								switch (num)
								{
								case 1:
									spriteBgHighlights[i].spriteName = "dragon_00000";
									animBgHighlights[i].namePrefix = "dragon_000";
									break;
								case 2:
									spriteBgHighlights[i].spriteName = "monkey_00000";
									animBgHighlights[i].namePrefix = "monkey_000";
									break;
								case 3:
									spriteBgHighlights[i].spriteName = "tiger_00000";
									animBgHighlights[i].namePrefix = "tiger_000";
									break;
								}
								iconFrames[i].enabled = true;
							}
						
						}
						else
						{
							if (i > 0)
							{
								spriteBgHighlights[i].spriteName = columnData[i - 1] + "h";
								iconFrames[i].enabled = false;
							}
						}
						setSlot++;
					}
				}
				// A wrapped slot jumps to the top limit, using slot 0's starting x and z, and
				// still moves down this step.
				trans.localPosition = topLimitPos;
			}
			
			trans.Translate(speeds);
		}
	}
	

	#endregion
	
}
