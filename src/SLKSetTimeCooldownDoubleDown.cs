/*
 * Writes a countdown label from Second, using the ends-in text when IsTimeEnd is true and the
 * starts-in text otherwise.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKSetTimeCooldownDoubleDown : ActionBase
{
    [RequiredField]
    public FsmFloat Second;

    [RequiredField]
    public UILabel SecondLabel;

    public FsmBool IsTimeEnd;

	public override void OnEnter ()
	{
		// Only minutes and seconds are shown, two digits each: 125 gives 02:05, and hours are
		// dropped, so 3725 also gives 02:05.
		var timeSpan = System.TimeSpan.FromSeconds(Second.Value);
        if (IsTimeEnd.Value)
        {
            SecondLabel.text = "LIỀU ĂN NHIỀU     Kết thúc sau " + string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            SecondLabel.text = "LIỀU ĂN NHIỀU     Bắt đầu sau " + string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }
		
		Finish ();
	}
}
