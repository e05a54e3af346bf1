using UnityEngine;

[System.Serializable] //makes it so that itt can show the class; labels variables and displays in the inspector, they will appear along the script 
//even though there's no gameobject that has a script attached to it
public class WeaponStats : ScriptableObject {
	public string weaponName;
	public int cost;
	public string weaponDescription;

	/// <summary>
	/// The controllers use this as seconds of cooldown between attacks.
	/// </summary>
	public float attackSpeed;

	/// <summary>
	/// In the values set in code, damageMin never exceeds damageMax.
	/// </summary>
	public int damageMin;
	public int damageMax;
}
