/*
 * Helpers for placing, creating, destroying and layering Unity objects. Every Instantiate variant
 * funnels into InstantiateByGiven, which clones the prefab and hands the copy to ChangeTransform
 * to be positioned. ChangeTransform then calls SetLayerSameWithParent, which pushes the parent's
 * layer through the whole subtree by recursive SetLayer. Destruction goes through SafeDestroy,
 * which picks immediate removal while the editor is not playing.
 */
using UnityEngine;

namespace Weltavex {
	[ExecuteInEditMode]
	public static class KTransform {
		[System.Serializable]
		public class SimpleTrans {
			public Vector3 pos;
			public Vector3 rot;
			public Vector3 scale;
		}
		
		public static void ChangeTransform (Transform trans, Vector3 pos, Vector3 rot, Vector3 scale, Transform parent = null, bool linked = true) {
			if(!KUtils.IsNull(trans)) {
				// The parent is set before the values so that they are taken as local to the new
				// parent.
				trans.SetParent(parent);
				trans.localPosition = pos;
				trans.localEulerAngles = rot;
				trans.localScale = scale;
				// When unlinked, detaching with Unity's default world-position-stays keeps the
				// pose just computed under the parent while leaving the object at the scene root.
				if(linked == false) {
					trans.SetParent(null);
				} else {
					if(parent != null) {
						trans.SetLayerSameWithParent();
					}
				}
			}
		}

		public static void DestroyChildren (this Transform t) {
			// Walks from the last child down, so removing a child immediately does not shift the
			// indexes still to be visited.
			for(int i = t.childCount - 1; i >= 0; i --) {
				var child = t.GetChild(i);
				SafeDestroyGO(child);
			}
		}

		public static string GetHierarchy (this Transform trans, string separator = "/") {
			if(KUtils.IsNull(trans)) return null;
			var res = trans.name;
			// Prepends each ancestor's name, so a child "B" under root "A" gives "A/B".
			while(!KUtils.IsNull(trans.parent)) {
				trans = trans.parent;
				res = trans.name + separator + res;
			}
			return res;
		}
		
		public static T InstantiateCom<T> (string name, Transform parent = null, bool linked = true, bool check = false) where T : Component {
			Transform destTrans = null;
			T com = default(T);
			// Reuse is attempted only when all three hold; otherwise a new object is always
			// created, even if a same-named child exists.
			if(!KUtils.IsNull(parent) && linked == true && check == true) {
				destTrans = parent.Find(name);
				if(!KUtils.IsNull(destTrans)) {
					com = destTrans.GetComponent<T>();
					if(!KUtils.IsNull(com)) return com;
				} 
			} 
			destTrans = new GameObject(name).transform;
			if(linked == true) {
				// When unlinked, the parent argument is ignored and the object stays at the scene
				// root.
				destTrans.parent = parent;
			}
			// Runs after parenting, so the identity pose is relative to the parent.
			destTrans.ResetTrans();
			com = KUtils.AddComponentIfNotHave<T>(destTrans.gameObject, false);
			return com;
		}
		
		public static GameObject InstantiateGO (string name, Transform parent = null, bool linked = true, bool check = false) {
			return InstantiateCom<Transform>(name, parent, linked, check).gameObject;
		}
		
		public static T InstantiateByPrefab<T> (T prefab, Transform parent = null, bool linked = true) where T : Component {
			// Reapplies the prefab's own local position, rotation and scale, now relative to the
			// given parent.
			return InstantiateByGiven(prefab, prefab.transform.localPosition, prefab.transform.localEulerAngles, prefab.transform.localScale, parent: parent, linked: linked);
		}
		
		public static GameObject InstantiateByPrefab (GameObject prefab, Transform parent = null, bool linked = true) {
			return InstantiateByPrefab(prefab.transform, parent: parent, linked: linked).gameObject;
		}
		
		public static T InstantiateByGiven<T> (T prefab, Vector3 pos, Vector3 rot, Vector3 scale, Transform parent = null, bool linked = true) where T : Component {
			if(!KUtils.IsNull(prefab)) {
				var obj = GameObject.Instantiate(prefab).transform;
				ChangeTransform(obj, pos, rot, scale, parent: parent, linked: linked);
				// Returns the first T found on the clone's root object.
				return obj.gameObject.GetComponent<T>();
			}
			return null;
		}
		
		public static GameObject InstantiateByGiven (GameObject prefab, Vector3 pos, Vector3 rot, Vector3 scale, Transform parent = null, bool linked = true) {
			if(!KUtils.IsNull(prefab)) {
				return InstantiateByGiven(prefab.transform, pos, rot, scale, parent: parent, linked: linked).gameObject;
			} 
			return null;
		}
		
		public static T InstantiateByDefault<T> (T prefab, Transform parent = null, bool linked = true) where T : Component {
			return InstantiateByGiven(prefab, Vector3.zero, Vector3.zero, Vector3.one, parent: parent, linked: linked);
		}
		
		public static GameObject InstantiateByDefault (GameObject prefab, Transform parent = null, bool linked = true) {
			return InstantiateByDefault(prefab.transform, parent: parent, linked: linked).gameObject;
		}
        
        public static void ResetTrans (this Transform trans) {
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}

        public static void SafeDestroy (this Object o) {
			// Edit mode cannot use deferred Destroy, so the object is removed at once; in play
			// mode it is removed at the end of the frame.
			if(Application.isEditor == true && Application.isPlaying == false) {
				Object.DestroyImmediate(o);
			} else {
				Object.Destroy(o);
			}
		}
		
		public static void SafeDestroyGO (this Component c) {
			if(!KUtils.IsNull(c)) {
				c.gameObject.SafeDestroy();
			}
		}
		
        public static void SetLayer (GameObject go, string layerName) {
            if (!KUtils.IsNull(go) && !KUtils.IsNullOrEmpty(layerName)) {
                // An unknown layer name yields -1, which the range check in the int overload
                // rejects, leaving the object unchanged.
                var layer = LayerMask.NameToLayer(layerName);
				SetLayer(go, layer);
			} 
		}
		
		public static void SetLayer (GameObject go, int layer) {
			// Unity layers run from 0 to 31; the layer is then set on every descendant by
			// recursion.
			if(!KUtils.IsNull(go) && layer >= 0 && layer < 32) {
				go.layer = layer;

				var trans = go.transform;
				for(int i = 0, t = trans.childCount; i < t; i ++) {
                    var subTrans = trans.GetChild(i);
					SetLayer(subTrans.gameObject, layer);
				}
			} 
		}

        public static void SetLayerSameWithParent (this Transform trans) {
			if(!KUtils.IsNull(trans)) {
				var parent = trans.parent;
				if(!KUtils.IsNull(parent)) {
					SetLayer(trans.gameObject, parent.gameObject.layer);
				}
			}
		}
		
		public static void SetLayerSameWithParent (this GameObject go) {
			if(!KUtils.IsNull(go)) {
				go.transform.SetLayerSameWithParent();
			} 
		}
	}
}
