/*
 * Drives the lock overlays on tower buttons: each lock method activates that tower's overlay
 * GameObject and each unlock method deactivates it. Every frame, Update hides the structure
 * overlay while the saved wave number is exactly 20. It hides the rocket, portal and seismic
 * overlays once the matching shop item is no longer locked. Update never shows an overlay again.
 */
using UnityEngine;

// отвечает за "открытие/закрытие" вышек, ишлюзов для более грамотного перехода по отдельным обучалкам
public class LockIcons : MonoBehaviour
{
	private const string LOCK_NAME = "Button_lock";
	private const string UNLOCK_NAME = "Button";

	/// <summary>
	/// Overlay objects. An active overlay shows the tower as locked.
	/// </summary>
	public GameObject pvo;
	public GameObject oil;
	public GameObject grenade;
	public GameObject structure;
	public GameObject portal;
	public GameObject rocket;
	public GameObject seismic;
	public GameObject toxic;
	public GameObject nano;
	public GameObject tank;

	public ShopItem shopTower_1;
	public ShopItem shopTower_2;
	public ShopItem shopTower_3;

	public void lockPvo()
	{
		pvo.SetActive (true);
	}
	public void lockOil()
	{
		oil.SetActive (true);
	}
	public void lockGrenade()
	{
		grenade.SetActive (true);
	}
	public void lockStructure()
	{
		structure.SetActive (true);
	}
	public void lockPortal()
	{
		portal.SetActive (true);
	}
	public void lockRocket()
	{
		rocket.SetActive (true);
	}
	public void lockSeismic()
	{
		seismic.SetActive (true);
	}

	public void unLockPvo()
	{
		pvo.SetActive (false);
	}
	public void unLockOil()
	{
		oil.SetActive (false);
	}
	public void unLockGrenade()
	{
		grenade.SetActive (false);
	}
	public void unLockStructure()
	{
		structure.SetActive (false);
	}
	public void unLockPortal()
	{
		portal.SetActive (false);
	}
	public void unLockRocket()
	{
		rocket.SetActive (false);
	}
	public void unLockSeismic()
	{
		seismic.SetActive (false);
	}
	public void lockToxic()
	{
		toxic.SetActive (true);
	}
	public void lockNano()
	{
		nano.SetActive (true);
	}
	public void lockTank()
	{
		tank.SetActive (true);
	}
	public void unLockToxic()
	{
		toxic.SetActive (false);
	}
	public void unLockNano()
	{
		nano.SetActive (false);
	}
	public void unLockTank()
	{
		tank.SetActive (false);
	}
	public void Start()
	{}
	/// <summary>
	/// A saved wave of 21 or more fails the equality test, so the structure overlay is hidden only
	/// if Update runs while the saved value is 20.
	/// </summary>
	public void Update()
	{
		// проверка на 20 вавку для открытия структурки
		if (PlayerPrefs.GetInt ("WaveNumberSave") == 20)
			unLockStructure ();
		// покупка вышек
		if(!shopTower_1.locked) unLockRocket();
		if(!shopTower_2.locked) unLockPortal();
		if(!shopTower_3.locked) unLockSeismic();
	}
}
