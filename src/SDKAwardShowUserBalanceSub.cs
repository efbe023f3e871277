/*
 * Animates the main balance label toward acc1Chips and the sub label toward acc2Chips on every
 * state entry, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKAwardShowUserBalanceSub : ActionBase
{
    [CheckForComponent( typeof( UILabelIncrement ) )]
    [RequiredField]
    public FsmGameObject mainBalanceLabel; 

    [CheckForComponent(typeof(UILabelIncrement))]
    [RequiredField]
    public FsmGameObject subBalanceLabel; 

    /// <summary>
    /// Both components are looked up once in Awake, so OnEnter relies on Awake having run and on
    /// the label objects staying the same afterwards.
    /// </summary>
    protected UILabelIncrement mainBalance;
    protected UILabelIncrement subBalance;
    
    public override void Awake()
    {
        base.Awake();

        mainBalance = mainBalanceLabel.Value.GetComponent<UILabelIncrement>();
        subBalance = subBalanceLabel.Value.GetComponent<UILabelIncrement>();
    }
	
	public override void OnEnter()
	{
		base.OnEnter();

        mainBalance.TweenValue(gameState.userInfo.acc1Chips);
        subBalance.TweenValue(gameState.userInfo.acc2Chips);
		Finish();
	}	
}
