using System.Collections;
using UnityEngine;

/// <summary>
/// Helpers shared by the game's scripts. A persistent singleton that SIConfig loads.
/// </summary>
public class SIUTIL : MonoBehaviour
{
	private static SIUTIL instance;
	public static SIUTIL Instance { get { return instance; } }

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Searches the whole tree below parent, depth first, for a child of that name; null when absent.
	/// </summary>
	public Transform FindChild(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindChild(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The cumulative exp that finishes the level for a hero of the grade; 0 when the table has no
	/// such level.
	/// </summary>
	public int GetHumanMaxExp(int level, int grade)
	{
		SIDEFINE.HumanExpData data = SIINFO.Instance.GetData(SIINFO.EDataType.HumanExpData, level) as SIDEFINE.HumanExpData;
		if (data == null)
		{
			return 0;
		}
		switch (grade)
		{
		case 1: return data.max_exp_1;
		case 2: return data.max_exp_2;
		case 3: return data.max_exp_3;
		case 4: return data.max_exp_4;
		case 5: return data.max_exp_5;
		default: return data.max_exp_6;
		}
	}

	/// <summary>
	/// The level that the cumulative exp reaches, from 1 up to maxLevel: a level is left once the exp
	/// reaches its GetHumanMaxExp.
	/// </summary>
	public int GetHumanLevel(int exp, int grade, int maxLevel)
	{
		int level = 1;
		while (level < maxLevel && exp >= GetHumanMaxExp(level, grade))
		{
			++level;
		}
		return level;
	}

	/// <summary>
	/// The number with thousands separators: 1234567 gives "1,234,567".
	/// </summary>
	public string ConvertComma(int value)
	{
		return value.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
	}

	public void SetLayerRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	/// <summary>
	/// A model loaded from a bundle carries shader references of the build that made the bundle;
	/// each material is bound again to the local shader of the same name.
	/// </summary>
	public IEnumerator ReassignShader(GameObject go)
	{
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in renderer.sharedMaterials)
			{
				if (material != null && material.shader != null)
				{
					material.shader = Shader.Find(material.shader.name);
				}
			}
		}
		yield return null;
	}
}
