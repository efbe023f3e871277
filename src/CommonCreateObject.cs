/// <summary>
/// Instantiates the prefab under the parent, placed at the parent's origin with unit scale and the
/// chosen active state; an existing copy is left as it is.
/// </summary>
public class CommonCreateObject : HutongGames.PlayMaker.FsmStateAction {
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmGameObject prefab;
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmGameObject parent;
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmBool active;

	public override void OnEnter() {
		base.OnEnter();
		
		UnityEngine.Transform parentTransform = parent.Value.transform;
		// Instantiated copies get the "(Clone)" suffix, so this finds an earlier copy and keeps
		// repeat entries from making duplicates.
		UnityEngine.Transform childTransform = parentTransform.Find(prefab.Value.name+"(Clone)");

		if (childTransform == null) {
			UnityEngine.GameObject tmp = UnityEngine.Object.Instantiate(prefab.Value) as UnityEngine.GameObject;
			childTransform = tmp.transform;
			childTransform.parent = parentTransform;
			childTransform.localPosition = UnityEngine.Vector3.zero;
			UnityEngine.Vector3 scaleDefault = new UnityEngine.Vector3 (1, 1, 1);
			childTransform.localScale = scaleDefault;
			tmp.SetActive(active.Value);
		}
		
		base.Finish();
	}
}
