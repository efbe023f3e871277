/*
 * Picks a final Z rotation for the spin. A Pig bet that wins, or any other bet that loses, lands
 * on a random angle of 10, 20 or 30 degrees; the other two cases land on 60, 70 or 80.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKGetRotationValueWhenStop : ActionBase
{
    [RequiredField]
    FsmGameObject SpinBase;

    [RequiredField]
    public FsmString BetValue;

    [RequiredField]
    public FsmBool IsWin;

    [RequiredField]
    public FsmVector3 _rotation;

    int[] _zPig = new int[] { 10, 20, 30 };
    int[] _zLobster = new int[] { 60, 70, 80 };

    public override void OnEnter()
    {
        if (BetValue.Value == "Pig")
        {
            if (IsWin.Value)
            {
                // Integer Random.Range excludes the upper bound, so Range(0, 3) picks index 0, 1
                // or 2.
                _rotation.Value = new Vector3(0, 0, _zPig[Random.Range(0, 3)]);
            }
            else
            {
                _rotation.Value = new Vector3(0, 0, _zLobster[Random.Range(0, 3)]);
            }
        }
        else
        {
            if (IsWin.Value)
            {
                _rotation.Value = new Vector3(0, 0, _zLobster[Random.Range(0, 3)]);
            }
            else
            {
                _rotation.Value = new Vector3(0, 0, _zPig[Random.Range(0, 3)]);
            }
        }

        Finish();
    }
}
