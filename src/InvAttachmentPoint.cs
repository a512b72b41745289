using UnityEngine;

/// <summary>
/// Example script showing how it's possible to attach game objects to be controlled by the selected slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Create or replace the attached game object.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// The same prefab again keeps the existing child instead of re-creating it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// The old child is destroyed before any new one, so passing null simply removes it.
			if (mChild != null) Destroy(mChild);
			
			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform trans = mChild.transform;
				// After parenting, local values are reset, so the child sits exactly on this
				// point.
				trans.parent = t;
				trans.localPosition = Vector3.zero;
				trans.localRotation = Quaternion.identity;
				trans.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
