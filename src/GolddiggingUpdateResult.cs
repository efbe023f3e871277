/*
 * Writes the formatted total won across all digs into the result label, but only while the label
 * is empty, so later entries keep the first value.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class GolddiggingUpdateResult : GolddiggingActionBase
{
	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject resultText;

	public override void OnEnter()
	{
		base.OnEnter();
		if (resultText.Value.GetComponent<UILabel>().text == string.Empty)
		{
			Debug.Log(totalDigged);
			resultText.Value.GetComponent<UILabel>().text = GameState.FormatLong(totalDigged);
		}
		Finish();
	}
}
