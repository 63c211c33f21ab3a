using UnityEngine;

[System.Serializable]
public class Weapon
{
	public int bulletsInMag;
	public int bulletsMag;
	public int bulletsMagSize;
}

public class WeaponController : MonoBehaviour {

	public Weapon[] weapons;
	public int currentWeaponId;
}
