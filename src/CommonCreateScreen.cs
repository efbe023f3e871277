/// <summary>
/// Instantiates a screen under the owner at local origin with unit scale, taking the prefab from
/// the field, else the event's game object, else loading it from Resources.
/// </summary>
public class CommonCreateScreen : IngameActionBase {
	public HutongGames.PlayMaker.FsmGameObject gameObject;
	public HutongGames.PlayMaker.FsmString resourceName;

	public override void OnEnter() {	
		base.OnEnter();
		UnityEngine.GameObject tmpGameObject = gameObject.Value;
		
			// An unset field falls back to the object passed with the triggering event.
			if (tmpGameObject == null) {
				tmpGameObject = HutongGames.PlayMaker.Fsm.EventData.GameObjectData;
			}
			
			if (tmpGameObject != null) {
				UnityEngine.GameObject screenTmp = UnityEngine.Object.Instantiate(tmpGameObject) as UnityEngine.GameObject;
				screenTmp.transform.parent = base.Owner.transform;
				screenTmp.transform.localPosition = UnityEngine.Vector3.zero;
				UnityEngine.Vector3 scaleDefault = new UnityEngine.Vector3 (1, 1, 1);
				screenTmp.transform.localScale = scaleDefault;
			} else {
				// The field's resource name wins; when it is empty, the name comes from the
				// event's string data.
				if (!resourceName.Value.Equals(string.Empty)) {
					tmpGameObject = UnityEngine.Resources.Load(resourceName.Value) as UnityEngine.GameObject;
				} else {
					tmpGameObject = UnityEngine.Resources.Load(HutongGames.PlayMaker.Fsm.EventData.StringData) as UnityEngine.GameObject;
				}
				UnityEngine.GameObject screenTmp = UnityEngine.Object.Instantiate(tmpGameObject) as UnityEngine.GameObject;
				screenTmp.transform.parent = base.Owner.transform;
				screenTmp.transform.localPosition = UnityEngine.Vector3.zero;
				UnityEngine.Vector3 scaleDefault = new UnityEngine.Vector3 (1, 1, 1);
				screenTmp.transform.localScale = scaleDefault;
			}
		base.Finish();
	}
}
