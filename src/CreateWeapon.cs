using UnityEngine;
using UnityEditor; 

/// <summary>
/// Editor-only, because UnityEditor is not available in player builds.
/// </summary>
public class CreateWeapon {

	[MenuItem("Assets/Create/New Weapon")]
	public static void MakeWeapon() { //whenever you click the new create new weapon menu item
		WeaponStats weapon = ScriptableObject.CreateInstance<WeaponStats>(); //initiates the a new instance of weaponStats, inherits ScriptableObject
		AssetDatabase.CreateAsset(weapon, AssetDatabase.GenerateUniqueAssetPath("Assets/NewWeapon.asset")); //creates a type of asset, and a pathway for the new asset
		AssetDatabase.SaveAssets(); //if you make it a prefab without saving assets, it won't update, and will say that it's not connected

		EditorUtility.FocusProjectWindow (); //focus the project window
		Selection.activeObject = weapon; //whatever you are currently using represents the new instance of weaponStats

	}
}
