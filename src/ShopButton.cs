using System;
using Assets.Source.Scripts.HelpTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// Button of the game store for the goods sold.
public class ShopButton : Shop
{
	/// @var ShopItem blank (UI item)
	public GameObject good;

	/// @var Shop item
	protected ShopItem shopItem;

	/// @var A copy of the commodity for detailed information.
	protected GameObject goodInstance;

	/// @var It is the UI text element for displaying prices
	public Text[] texts;

	/// @var The sprite (picture) to display the blocking of the button
	public Sprite lockedSprite;

	/// @var Determines the number of decimal places of the price
	public int roundPriceDisplay;

	/// @var Array of related buttons (are not part of the UI-button game store)
	public Button[] extraButtons = new Button[0];

	/// @var Hold time
	private float _holdTime;

	/// @var Hold time after release
	private float _holdOffTime;

	/// Related UI-button
	protected Button thisButton { get; private set; }

	/// Related EventTrigger
	protected EventTrigger thisEventTrigger { get; private set; }

	/// Related Image
	protected Image thisImage { get; private set; }

	/// Link to the player control script
	protected Player playerSrc { get; private set; }

	/// Override Awake
	protected override void Awake()
	{
		base.Awake();
		shopItem = good.GetComponent<ShopItem>();
		thisButton = gameObject.GetComponent<Button>();
		thisEventTrigger = gameObject.GetComponent<EventTrigger>();
		thisImage = gameObject.GetComponent<Image>();
		// Needs a Player component on the buyer object; DrawFace reads balances from it.
		playerSrc = player.GetComponent<Player>();
	}

	/// Refresh button's display
	protected virtual void DrawFace()
	{
		foreach (Text text in texts)
		{
			// Null entries in texts are skipped.
			if (text)
			{
				// Example: with price 12.345 and roundPriceDisplay 1 the text reads "12.3".
				text.text = Math.Round(shopItem.actualPrice.value, roundPriceDisplay).ToString();
				if (shopItem.locked)
				{
					text.color = Color.green;
				}
				else
				{
					text.color = Color.white;
				}
			}
		}
		// Unaffordable items take the disabled colour on this button and every extra button, but
		// stay clickable.
		if (shopItem.actualPrice.value > playerSrc.GetBalance(shopItem.actualPrice.currency))
		{
			thisButton.image.color = thisButton.colors.disabledColor;
			if (extraButtons.Length > 0)
			{
				foreach (Button button in extraButtons)
				{
					button.image.color = thisButton.colors.disabledColor;
				}
			}
			return;
		}
		thisButton.image.color = thisButton.colors.normalColor;
		if (extraButtons.Length > 0)
		{
			foreach (Button button in extraButtons)
			{
				button.image.color = thisButton.colors.normalColor;
			}
		}
	}

	/// Behavior when down event happen
	public virtual void OnControlDown()
	{
	}

	/// Behavior when hold event repeat
	public virtual void OnControlMove()
	{
	}

	/// Behavior when up event happen
	public virtual void OnControlUp()
	{
	}

	protected virtual void Update()
	{
		DrawFace();
	}

	/// Switch off button & its EventTrigger
	public virtual void SwitchOff()
	{
		thisButton.interactable = false;
		thisEventTrigger.enabled = false;
		if (lockedSprite)
		{
			thisImage.overrideSprite = lockedSprite;
		}
	}

	/// Switch on button & its EventTrigger
	public virtual void SwitchOn()
	{
		thisButton.interactable = true;
		thisEventTrigger.enabled = true;
		thisImage.overrideSprite = null;
	}

	/// Check for limit of purchases
	protected override bool CheckForBuyLimit()
	{
		// The limit counts existing towers whose name, with "(Clone)" removed, matches the good's
		// name, not _buyCount.
		if (buyLimit > 0)
		{
			int towerCount = 0;
			GameObject[] towers = TowersStore.Towers.ToArray();
			foreach (GameObject tower in towers)
			{
				if (tower.name.Replace("(Clone)", string.Empty) == good.name)
				{
					towerCount++;
				}
			}
			// Only an exact match blocks purchase; a count already above the limit still allows
			// buying.
			if (towerCount == buyLimit)
			{
				return false;
			}
		}
		return true;
	}
}
