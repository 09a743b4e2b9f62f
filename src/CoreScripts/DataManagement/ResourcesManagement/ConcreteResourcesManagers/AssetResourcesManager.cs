/*
 * Resolves short prefab, material and sound names to Resources paths and creates objects from
 * them. Initialize parses the Paths reference JSON from ReferencesManager and fills the three
 * static maps from its prefabs, materials and sounds sections; every static helper reads those
 * maps, so Initialize must run first. The instantiate helpers differ in how they place the copy
 * under a parent: NGUI AddChild, given local or world values, reset to identity, or keeping the
 * prefab's own scale, position or rotation. A missing asset gives null with an error log; unknown
 * names are handled per method, as noted below.
 */
using System.Collections.Generic;
using CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.WorkWithFiles;
using UnityEngine;

namespace CoreScripts.DataManagement.ResourcesManagement.ConcreteResourcesManagers
{
	public class AssetResourcesManager : MonoBehaviour
	{
		/// <summary>
		/// Static maps shared by every caller. Keys are overwritten on assignment, so a second
		/// Initialize updates entries but never removes old ones.
		/// </summary>
		public static Dictionary<string, string> Paths = new Dictionary<string, string>();
		public static Dictionary<string, string> Materials = new Dictionary<string, string>();
		public static Dictionary<string, string> Sounds = new Dictionary<string, string>();

		public void Initialize(ReferencesManager referencesManager)
		{
			// The indexer throws KeyNotFoundException if the Paths reference failed to load and
			// was never added.
			var pathsText = referencesManager.References["Paths"];

			var    references      = new JSONObject(pathsText);
			Dictionary<string, JSONObject> referencesList = references.ConvertToDictStringObject();

			// The JSON needs prefabs, materials and sounds objects; each entry's str value is
			// stored as its path.
			Dictionary<string, JSONObject> prefabsList = referencesList["prefabs"].ConvertToDictStringObject();
			foreach (KeyValuePair<string, JSONObject> path in prefabsList)
			{
				Paths[path.Key] = path.Value.str;
			}

			Dictionary<string, JSONObject> materialsList = referencesList["materials"].ConvertToDictStringObject();
			foreach (KeyValuePair<string, JSONObject> path in materialsList)
			{
				Materials[path.Key] = path.Value.str;
			}


			Dictionary<string, JSONObject> soundsList2 = referencesList["sounds"].ConvertToDictStringObject();
			foreach (KeyValuePair<string, JSONObject> path in soundsList2)
			{
				Sounds[path.Key] = path.Value.str;
			}
		}


		/// <summary>
		/// Adds the prefab as a child through AddChild; unlike the other instantiate helpers, an
		/// unknown name is logged before null is returned.
		/// </summary>
		public static GameObject AddChildFromReference(GameObject parent, string prefabName)
		{
			if (Paths.ContainsKey(prefabName))
			{
				return AddChild(parent, Paths[prefabName]);
			}

			Debug.LogError(prefabName + " not exist in path");
			return null;
		}
		
		/// <summary>
		/// Parents the copy first, then writes the local values, so the given position, scale and
		/// rotation are relative to the parent; with a null parent they act in world space. An
		/// unknown name returns null without a log.
		/// </summary>
		public static GameObject InstantiateFromReferenceLocal(string prefabName, GameObject parent, Vector3 localPosition, Vector3 localScale, Quaternion localRotation)
		{
			if (Paths.ContainsKey(prefabName))
			{
				var prefab = Resources.Load<GameObject>(Paths[prefabName]);
				if (prefab == null)
				{
					Debug.LogError(prefabName + " not exist");
					return null;
				}

				GameObject instance  = Object.Instantiate(prefab);
				Transform  transform = instance.transform;
				if (parent != null)
				{
					// Assigning Transform.parent keeps the world pose, but the local values below
					// overwrite it anyway.
					transform.parent = parent.transform;
				}

				transform.localPosition = localPosition;
				transform.localScale    = localScale;
				transform.localRotation = localRotation;

				return instance;
			}

			return null;
		}

		public static GameObject InstantiateFromReferenceGlobal(string prefabName, GameObject parent, Vector3 globalPosition, Vector3 localScale, Quaternion localRotation)
		{
			if (Paths.ContainsKey(prefabName))
			{
				var prefab = Resources.Load<GameObject>(Paths[prefabName]);
				if (prefab == null)
				{
					Debug.LogError(prefabName + " not exist");
					return null;
				}

				GameObject instance  = Object.Instantiate(prefab);
				Transform  transform = instance.transform;
				if (parent != null)
				{
					transform.parent = parent.transform;
				}

				// World position is set after parenting, so it holds whatever the parent's pose;
				// scale and rotation are still local.
				transform.position = globalPosition;
				transform.localScale    = localScale;
				transform.localRotation = localRotation;

				return instance;
			}

			return null;
		}

		/// <summary>
		/// Resets to identity only when a parent is given and resetTransformData is true; without a
		/// parent, the copy keeps the prefab's values at the root.
		/// </summary>
		public static GameObject InstantiateFromReference(string prefabName, GameObject parent = null, bool resetTransformData = false)
		{
			if (Paths.ContainsKey(prefabName))
			{
				var prefab = Resources.Load<GameObject>(Paths[prefabName]);
				if (prefab == null)
				{
					Debug.LogError(prefabName + " not exist");
					return null;
				}

				GameObject instance = Object.Instantiate(prefab);
				if (parent != null)
				{
					Transform transform = instance.transform;
					transform.parent = parent.transform;

					if (resetTransformData)
					{
						transform.localScale    = Vector3.one;
						transform.localPosition = Vector3.zero;
						transform.localRotation = Quaternion.identity;
					}
				}

				return instance;
			}

			return null;
		}

		public static GameObject InstantiateFromReferenceScaleSaving(string prefabName, GameObject parent = null)
		{
			if (Paths.ContainsKey(prefabName))
			{
				var prefab = Resources.Load<GameObject>(Paths[prefabName]);
				if (prefab == null)
				{
					Debug.LogError(prefabName + " not exist");
					return null;
				}

				GameObject instance = Object.Instantiate(prefab);
				if (parent != null)
				{
					Transform instanceTransform = instance.transform;
					// Scale is read before reparenting, because assigning parent changes local
					// scale to keep the world scale. For example, a prefab scale of 2 under a
					// parent of scale 0.5 is restored to 2 instead of staying 4.
					Vector3      presetScale       = instanceTransform.localScale;
					instanceTransform.parent = parent.transform;
					instanceTransform.localPosition = Vector3.zero;
					instanceTransform.localRotation = Quaternion.identity;
					instanceTransform.localScale = presetScale;
				}

				return instance;
			}

			return null;
		}

		public static GameObject InstantiateFromReferenceScaleAndPositionSaving(string prefabName, GameObject parent)
		{
			if (Paths.ContainsKey(prefabName))
			{
				var prefab = Resources.Load<GameObject>(Paths[prefabName]);
				if (prefab == null)
				{
					Debug.LogError(prefabName + " not exist");
					return null;
				}

				GameObject instance = Object.Instantiate(prefab);
				if (parent != null)
				{
					Transform instanceTransform = instance.transform;
					
					Vector3 presetScale       = instanceTransform.localScale;
					instanceTransform.parent = parent.transform;
					// Position comes from the prefab asset's local position; rotation is reset to
					// identity.
					instanceTransform.localPosition = prefab.transform.localPosition;
					instanceTransform.localRotation = Quaternion.identity;
					instanceTransform.localScale = presetScale;
				}

				return instance;
			}

			return null;
		}

		public static GameObject InstantiateFromReferenceTransformSaving(string prefabName, GameObject parent)
		{
			if (Paths.ContainsKey(prefabName))
			{
				var prefab = Resources.Load<GameObject>(Paths[prefabName]);
				if (prefab == null)
				{
					Debug.LogError(prefabName + " not exist");
					return null;
				}

				GameObject instance = Object.Instantiate(prefab);
				if (parent != null)
				{
					Transform instanceTransform = instance.transform;
					
					Vector3  presetScale       = instanceTransform.localScale;
					instanceTransform.parent    = parent.transform;
					instanceTransform.localPosition = prefab.transform.localPosition;
					// Position and rotation both come from the prefab asset, so the copy sits
					// under the parent as the prefab places it.
					instanceTransform.localRotation = prefab.transform.localRotation;
					instanceTransform.localScale    = presetScale;
				}

				return instance;
			}

			return null;
		}

		public static GameObject LoadPrefabFromReference(string prefabName)
		{
			// No ContainsKey check here, so an unknown name throws KeyNotFoundException instead of
			// returning null.
			var prefab = Resources.Load<GameObject>(Paths[prefabName]);
			if (prefab == null)
			{
				Debug.LogError(prefabName + " not exist");
				return null;
			}

			return prefab;
		}
		
		public static Material LoadMaterialFromReference(string materialName)
		{
			// Same as above: an unknown material name throws KeyNotFoundException from the
			// Materials indexer.
			var materialInstance = Resources.Load<Material>(Materials[materialName]);
			if (materialInstance == null)
			{
				Debug.LogError(materialName + " not exist");
				return null;
			}

			return materialInstance;
		}

		private static GameObject AddChild(GameObject parent, string pathToPrefab)
		{
			var prefab = Resources.Load<GameObject>(pathToPrefab);
			if (prefab == null)
			{
				Debug.LogError(pathToPrefab + " not exist");
				return null;
			}

			// NGUI's AddChild parents the copy, gives it the parent's layer and sets an identity
			// local transform.
			GameObject go = NGUITools.AddChild(parent, prefab);
			return go;
		}

		/// <returns>empty gameObject</returns>
		public static GameObject CreateEmptyGameObject(string nameOfGameObject, Transform parent = null)
		{
			// A null or empty name keeps Unity's default name.
			var loadedGameObject  = new GameObject();
			if (!string.IsNullOrEmpty(nameOfGameObject))
			{
				loadedGameObject.name = nameOfGameObject;
			}

			Transform cachedTransform = loadedGameObject.transform;
			if (parent != null)
			{
				cachedTransform.parent = parent;
			}

			// Local values are reset after parenting, so the object sits at the parent's origin
			// with unit scale, or at the world origin with no parent.
			cachedTransform.localPosition = Vector3.zero;
			cachedTransform.localScale    = Vector3.one;
			cachedTransform.localEulerAngles    = Vector3.zero;

			return loadedGameObject;
		}
	}
}
