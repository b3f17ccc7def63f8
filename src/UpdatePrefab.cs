/*
 * Replaces a placeholder at runtime with an instance of a prefab loaded from Resources by name, or
 * the assigned prefab if nothing loads. Start copies the placeholder's placement, scale and
 * sibling order onto the copy, and for UI its anchors and pivot-adjusted position, then destroys
 * the placeholder. OnValidate gives the placeholder the prefab's pivot and size, so the editor
 * layout matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdatePrefab : MonoBehaviour
{
	public string prefabName;
	public Transform prefab;
	public bool resizeByPrefab = true;
	void Start()
	{
		Transform pref = getPrefab();
		if (pref != null)
		{
			Transform prefabTransform = Instantiate(pref, transform.parent, false);
			prefabTransform.position = transform.position;
			prefabTransform.rotation = transform.rotation;

			// The copy carries the same UpdatePrefab components; they are removed so the copy does
			// not replace itself again.
			UpdatePrefab[] updatePrefabs = prefabTransform.GetComponents<UpdatePrefab>();
			foreach (UpdatePrefab up in updatePrefabs)
			{
				Destroy(up);
			}

			prefabTransform.name = "[U] " + pref.name + "_[" + name + "]";
			prefabTransform.localScale = transform.localScale;
			prefabTransform.SetSiblingIndex(transform.GetSiblingIndex());

			RectTransform tf = transform.GetComponent<RectTransform>();
			RectTransform parent = transform.parent.GetComponent<RectTransform>();

			RectTransform prefabTf = prefabTransform.GetComponent<RectTransform>();
			if (tf != null)
			{
				// Changing anchors changes the size, so the prefab's own width and height are
				// reapplied under the new anchors.
				Rect old = prefabTf.rect;
				prefabTf.anchorMin = tf.anchorMin;
				prefabTf.anchorMax = tf.anchorMax;
				prefabTf.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, old.width);
				prefabTf.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, old.height);
				prefabTf.position = transform.position;
				prefabTf.localRotation = transform.localRotation;

				Vector2 sourcePivot = tf.pivot;
				Vector2 targetPivot = prefabTf.pivot;

				// Moves the copy so its rect lands where the placeholder's did despite different
				// pivots: going from pivot (0.5,0.5) to (0,0) at width 100 and scale 1 shifts x by
				// -50.
				Vector2 pivotOffset = targetPivot - sourcePivot;
				Vector2 sizeWithOffset = new Vector2(pivotOffset.x * prefabTf.rect.width * prefabTf.localScale.x, pivotOffset.y * prefabTf.rect.height * prefabTf.localScale.y);
				prefabTf.localPosition = new Vector2(prefabTf.localPosition.x + sizeWithOffset.x, prefabTf.localPosition.y + sizeWithOffset.y);
			}

			GameObject.Destroy(gameObject);
		}
		else
		{
			Debug.Log("Not found Prefab name " + prefabName);
		}
		// This runs on both paths, so the component removes itself even when no prefab was found.
		GameObject.Destroy(this);
	}

	void OnValidate()
	{
		if (resizeByPrefab)
		{
			Transform pref = getPrefab();
			if (pref != null)
			{
				RectTransform tf = this.GetComponent<RectTransform>();
				RectTransform prefTf = pref.GetComponent<RectTransform>();

				if (prefTf == null) return;

				tf.pivot = prefTf.pivot;
				tf.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, prefTf.rect.width);
				tf.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, prefTf.rect.height);
			}
		}
	}

	public Transform getPrefab()
	{
		Transform pref = null;
		if (prefabName != null)
		{
			GameObject prefabGO = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
			if (prefabGO != null && prefabGO.transform != null)
			{
				pref = prefabGO.transform;
			}
		}

		if (pref == null)
		{
			pref = prefab;
		}
		return pref;
	}
}
