using UnityEngine;

/// <summary>
/// Attachment point is used to manage multiple attachments. When you equip a new item, the previous one attached
/// to this attachment point, if any, will be removed.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot = InvBaseItem.Slot.None;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again does nothing and returns the existing child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;
			// The old child is destroyed before the new one is made. Passing null just clears the
			// point.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				var pos = transform.position;
				var rot = transform.rotation;

				mChild = Instantiate(mPrefab, pos, rot) as GameObject;

				var t = mChild.transform;
				t.parent = transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
