/*
 * Refreshes one room's jackpot display by tweening the jackpot amount. If the room has a winner
 * name, it hides objJackpot, fills in the name and the chips won, and plays showJackpot. Otherwise
 * it plays hideJackpot and shows objJackpot again.
 */
using UnityEngine;
using HutongGames.PlayMaker;


public class IngameUpdateJackpotInfo12 : ActionBase 
{
	[RequiredField]
	public GameObject objJackpot;
    [RequiredField]
    public UILabelIncrement jackpotLabel;
    [RequiredField] 
    public FsmInt roomId;
    [RequiredField]
    public GameObject objName;
    [RequiredField]
    public Animator anim;
    [RequiredField]
    public UILabel lbName;
    [RequiredField]
    public UILabel lbJackpotWin;

	
    #region Actions Callback

    public override void OnEnter()
    {
        base.OnEnter();

        jackpotLabel.TweenValue((long)gameState.roomInfo[roomId.Value].jackpot);
        if (gameState.roomInfo[roomId.Value].nameWinjackpot != string.Empty)
        {
            objJackpot.SetActive(false);

            lbName.text = gameState.roomInfo[roomId.Value].nameWinjackpot;
            lbJackpotWin.text = GameState.FormatLong(gameState.roomInfo[roomId.Value].chipWinjackpot);

            // The show and hide animations play only when objName's visibility must change, so
            // repeated entries don't restart them.
            if (objName.activeSelf == false)
            {
                anim.Play("showJackpot");
            }
        }
        else
        {
            if (objName.activeSelf == true)
            {
                anim.Play("hideJackpot");
            }

            objJackpot.SetActive(true);
        }

        Finish();
    }


    #endregion
}
