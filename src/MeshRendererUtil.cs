/*
 * Builds shadowless quad renderers that share one quad mesh borrowed from a Unity primitive and
 * parents them under a given transform with a reset local transform. CreateQuad goes through
 * AddQuadMesh and then SetParent. The renderer starts disabled, so callers must enable it before
 * it shows.
 */
using System;
using UnityEngine;

public static class MeshRendererUtil
{
	private static Mesh quadMesh;
	public static Mesh QuadMesh
	{
		get
		{
			if (quadMesh != null)
				return quadMesh;
			
			// The primitive exists only to lend its mesh: the GameObject is destroyed and only the
			// sharedMesh reference is kept.
			var obj = GameObject.CreatePrimitive(PrimitiveType.Quad);
			obj.SetActive(false);
			quadMesh = obj.GetComponent<MeshFilter>().sharedMesh;
			UnityEngine.Object.Destroy(obj);
			return quadMesh;
		}
	}

	public static T GetOrAddComponent<T>(this GameObject g) where T : Component
	{
		var comp = g.GetComponent<T>();
		if (comp == null)
		{
			comp = g.AddComponent<T>();
		}
		return comp;
	}

	public static MeshRenderer AddQuadMesh(GameObject g)
	{
		var meshFilter = g.GetOrAddComponent<MeshFilter>();
		var meshRenderer = g.GetOrAddComponent<MeshRenderer>();

		meshFilter.sharedMesh = QuadMesh;
		// Left disabled; the caller enables it once material and placement are set.
		meshRenderer.enabled = false;
		meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		meshRenderer.receiveShadows = false;

		return meshRenderer;
	}

	public static Renderer CreateQuad(Transform parent, string name, Vector3 pos, Vector3 scale)
	{
		// SetParent resets scale to one, so pos and scale are applied afterwards to override it.
		var r = CreateQuad(parent, name, 0);
		r.transform.localPosition = pos;
		r.transform.localScale = scale;
		return r;
	}

	public static Renderer CreateQuad(Transform parent, string name, float z)
	{
		var go = new GameObject();
		go.name = name;
		var quad = AddQuadMesh(go);
		quad.sharedMaterial = MaterialUtil.DiffuseMaterial;
		SetParent(quad, parent, z);
		return quad;
	}

	public static void SetParent(Renderer quad, Transform parent, float z)
	{
		quad.transform.parent = parent;
		quad.transform.localPosition = new Vector3(0, 0, z);
		quad.transform.localRotation = Quaternion.identity;
		quad.transform.localScale = Vector3.one;
	}
}
