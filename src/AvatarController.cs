using UnityEngine;

/// <summary>
/// The avatar model of an actor: shows or hides its mesh, holds the weapon model
/// (Weapon/&lt;WeaponType&gt;_&lt;resourceNumber&gt;) at the weapon point and shows the hit flash for a
/// moment.
/// </summary>
public class AvatarController : MonoBehaviour
{
	[SerializeField]
	private GameObject mesh;
	[SerializeField]
	private Transform weaponPoint;
	[SerializeField]
	private GameObject hitFlash;
	[SerializeField]
	private float hitFlashTime = 0.1f;

	private GameObject weapon;
	private float hitFlashRemain;

	public void ActiveMesh(bool value)
	{
		mesh.SetActive(value);

		if (weapon != null)
			weapon.SetActive(value);
	}

	public void ChangeWeapon(WeaponType type, int resourceNumber)
	{
		if (weapon != null)
			Destroy(weapon);

		weapon = GameHelper.Instantiate(string.Format("Weapon/{0}_{1}", type, resourceNumber)) as GameObject;

		if (weapon != null)
			Utility.SetParent(weaponPoint, weapon.transform, true);
	}

	public void PlayHitFlash()
	{
		hitFlash.SetActive(true);
		hitFlashRemain = hitFlashTime;
	}

	void Update()
	{
		if (hitFlash.activeSelf)
		{
			hitFlashRemain -= GameTime.deltaTime;

			if (hitFlashRemain <= 0f)
				hitFlash.SetActive(false);
		}
	}
}
