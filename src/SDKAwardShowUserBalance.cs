/*
 * Animates the balance label toward the user's acc1Chips each time the state is entered.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKAwardShowUserBalance : ActionBase
{
    [RequiredField]
    [CheckForComponent( typeof( UILabelIncrement ) )]
    public FsmGameObject balanceLabel;   
    /// <summary>
    /// Looked up once in Awake and reused on every entry, so balanceLabel must be assigned before
    /// Awake runs.
    /// </summary>
    protected UILabelIncrement balance;

	public override void Awake()
	{
		base.Awake();

        balance = balanceLabel.Value.GetComponent< UILabelIncrement >();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
        balance.TweenValue(gameState.userInfo.acc1Chips);
		Finish();
	}	
}
