/*
 * Clears each spin-history row: the row's own label and its four named child labels, which must
 * all exist.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SpinhistoryInitScreen : FsmStateAction {
    [RequiredField]
    public FsmGameObject[] rowTexts;
    public override void OnEnter() {
        base.OnEnter();
        for (int i = 0; i < rowTexts.Length; i++) {
            rowTexts[i].Value.GetComponent<UILabel>().text = string.Empty;
            rowTexts[i].Value.transform.Find("2 Phong").GetComponent<UILabel>().text = string.Empty;
            rowTexts[i].Value.transform.Find("3 SaoDat").GetComponent<UILabel>().text = string.Empty;
            rowTexts[i].Value.transform.Find("4 KetQua").GetComponent<UILabel>().text = string.Empty;
            rowTexts[i].Value.transform.Find("5 GiaiThuong").GetComponent<UILabel>().text = string.Empty;
        }
        // Stores int.MinValue in the FSM event data's IntData before finishing, so whatever reads
        // it next sees that value instead of an earlier one.
        Fsm.EventData.IntData = int.MinValue;
        Finish();
    }
}
