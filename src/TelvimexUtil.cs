using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Helpers: building the kart, character and item objects of the viewer by asset id, putting them
/// together, a shuffled list of numbers, and the folder of records.
/// </summary>
public static class TelvimexUtil
{
	public static string recordPath
	{
		get { return Path.Combine(Application.persistentDataPath, "record"); }
	}

	public static string AddSquareBracket(string text)
	{
		return "[" + text + "]";
	}

	/// <summary>
	/// The numbers from min to max in random order.
	/// </summary>
	public static void GetRandomList(int min, int max, out List<int> list)
	{
		list = new List<int>();
		for (int i = min; i <= max; ++i)
			list.Insert(Random.Range(0, list.Count + 1), i);
	}

	public static GameObject GenerateKartById(int kartId)
	{
		return Generate(KartAssetDefinitionManager.Instance.GetXmlDataById("Asset", kartId));
	}

	/// <summary>
	/// The character, with the animation the viewer plays and stops (an empty one when its prefab has none).
	/// </summary>
	public static GameObject GenerateCharacter(int characterId)
	{
		GameObject character = Generate(CharacterAssetDefinitionManager.Instance.GetXmlDataById("Asset", characterId));
		if (character.animation == null)
			character.AddComponent<Animation>();
		return character;
	}

	public static GameObject GenerateItem(int itemId)
	{
		return Generate(ItemAssetDefinitionManager.Instance.GetXmlDataById("Asset", itemId));
	}

	/// <summary>
	/// An object of the asset's prefab, or an empty object named after the asset when there is none.
	/// </summary>
	private static GameObject Generate(string asset)
	{
		Object prefab = asset == null ? null : Resources.Load("Prefabs/" + asset);
		return prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject(asset ?? "none");
	}

	/// <summary>
	/// Puts the kart under the root, the character and the kart gear (named balloonName when given)
	/// on the kart, and the hand, head and face items on the character. Missing parts are skipped.
	/// </summary>
	public static void AttachKartNCharacterItemEx(ref Transform root, ref Transform kart, ref Transform character, ref Transform hand,
		ref Transform head, ref Transform face, ref Transform kartGear, string balloonName)
	{
		Attach(kart, root);
		Attach(character, kart);
		Attach(hand, character);
		Attach(head, character);
		Attach(face, character);
		Attach(kartGear, kart);
		if (kartGear != null && !string.IsNullOrEmpty(balloonName))
			kartGear.name = balloonName;
	}

	private static void Attach(Transform child, Transform parent)
	{
		if (child == null || parent == null)
			return;
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
	}
}
