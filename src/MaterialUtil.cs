/*
 * Caches one shared Material per shader name, so repeated requests for the same shader return the
 * same instance; the two properties are shortcuts for fixed shader names.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MaterialUtil
{
	static Dictionary<string, Material> materials = new Dictionary<string, Material>();

	public static Material DefaultMaterial(string shaderName)
	{
		Material mat;
		materials.TryGetValue(shaderName, out mat);
		if (mat == null)
		{
			mat = new Material(Shader.Find(shaderName));
			materials[shaderName] = mat;
		}
		return mat;
	}

	public static Material DiffuseMaterial
	{
		get
		{
			return DefaultMaterial("Unlit/Texture");
		}
	}

	public static Material TransparentMaterial
	{
		get
		{
			return DefaultMaterial("Transparent/Diffuse");
		}
	}
}
