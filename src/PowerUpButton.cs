/*
 * An on-screen button for one power-up slot, with a stock count and offer panels. Start blocks it;
 * on GM.Start, Full unblocks it when stock is positive and ShowPlus does so when the slot is
 * empty. Update raycasts on a touch began or a mouse-down against the button's colliders and calls
 * Click. Click uses a power-up, or on an empty slot first shows the offer and then adds one item
 * on the next click. After each click the button blocks again, and Full is invoked after time
 * seconds while items remain, with the OffsetAnimation showing the cooldown.
 */
using UnityEngine;

public class PowerUpButton : MonoBehaviour
{
	public Renderer[] icons;
	public OffsetAnimation[] offsetAnimation;

	/// <summary>
	/// The index also selects the icon, clamped to the image range; a value below 0 skips creating
	/// a power-up on click, but the click still consumes stock.
	/// </summary>
	public int powerUpIndex;
	public TextMesh[] counter;

	public Camera cam;
	private int oldCoins;

	private bool block;
	private bool oldTouch;

	private int quantity;
	public GameObject[] shit;
	public ShowAndHideAnim[] shitAnim;
	public TextMesh[] shitPrice;
	private int price;
	private bool onshit;
	public Collider otherCollider;
	public Collider buyCollider;
	public Collider buyCollider2;

	/// <summary>
	/// time is the delay before Full unblocks the button; when useTime is positive, the cooldown
	/// first drains for useTime and then refills for the rest.
	/// </summary>
	public float time = 30f;
	public float useTime = -1f;

	private void Awake()
	{
		GM.Start += StartRace;
	}

	void OnDestroy()
	{
		GM.Start -= StartRace;
	}

	void Start()
	{
		// Power ups
		quantity = 0;

		// Shit
		price = 101;

		// Block
		block = true;
		// Kept blocked until the race starts and Full or ShowPlus unblocks it.
		foreach (OffsetAnimation f in offsetAnimation)
		{
			f.Animate(0f, false);
		}

		foreach (TextMesh t in counter)
		{
			t.text = quantity.ToString("00");
		}

		foreach (ShowAndHideAnim sh in shitAnim)
		{
			sh.HideImd();
		}

		foreach (TextMesh t in shitPrice)
		{
			t.text = price.ToString();
		}

		// Calc power up index
		Texture mainImg = GM.powerUpsImages[Mathf.Clamp(powerUpIndex, 0, GM.powerUpsImages.Length - 1)];

		// The clamped index means an out-of-range powerUpIndex still shows the first or last
		// image. For example, index 9 with 4 images uses index 3.
		foreach (Renderer r in icons)
		{
			r.material.mainTexture = mainImg;
		}

		foreach (OffsetAnimation o in offsetAnimation)
		{
			o.renderer.material.mainTexture = mainImg;
		}
	}

	/// <summary>
	/// With a stock, the button fills and is unblocked at race start; without one ShowPlus unblocks it
	/// for the offer.
	/// </summary>
	void StartRace()
	{
		// Shit
		if (quantity <= 0)
		{
			ShowPlus();
		}
		else
		{
			foreach (GameObject s in shit)
			{
				s.SetActive(false);
			}
		}

		// Blocker
		if (quantity > 0)
		{
			foreach (OffsetAnimation o in offsetAnimation)
			{
				o.Animate(0f, true);
			}

			Full();
		}
		else
		{
			foreach (OffsetAnimation o in offsetAnimation)
			{
				o.Animate(0f, false);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// While blocked, no input is read at all.
		if (block)
		{
			return;
		}

		// Raycast
		bool click = false;
		// When any touch exists, only touches are tested; the mouse is checked only when there are
		// none.
		if (Input.touchCount > 0)
		{
			RaycastHit hit;
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					// Rays reach 20 units and test only Mouse.layer, and any of the four colliders
					// counts as a hit.
					if (Physics.Raycast(cam.ScreenPointToRay(touch.position), out hit, 20f, (int)Mouse.layer))
					{
						if (hit.collider == collider || hit.collider == otherCollider || hit.collider == buyCollider || hit.collider == buyCollider2)
						{
							click = true;
							break;
						}
					}
				}
			}
		}
		else
		{
			RaycastHit hit;
			if (Input.GetMouseButtonDown(0))
			{
				if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, 20f, (int)Mouse.layer))
				{
					if (hit.collider == collider || hit.collider == otherCollider || hit.collider == buyCollider || hit.collider == buyCollider2)
					{
						click = true;
					}
				}
			}
		}

		// Interaction
		if (!oldTouch && click)
		{
			// Click fires only when click changes from false to true between frames.
			Click();
		}
		oldTouch = click;
	}

	private void GoFull()
	{
		foreach (OffsetAnimation o in offsetAnimation)
		{
			// With time 30 and useTime 5, Click drains the bar over 5 s, GoFull refills it over 25
			// s, and Full unblocks at 30 s.
			o.Animate(time - useTime, true);
		}
	}

	private void Full()
	{
		foreach (OffsetAnimation o in offsetAnimation)
		{
			iTween.PunchScale(o.gameObject, iTween.Hash("amount", V3.one * 0.25f, "time", 0.5f));
		}
		block = false;
	}

	private void Click()
	{
		bool cancelAnim = false;
		// On an empty slot, the first click shows the offer panels, and the next click adds one
		// item, hides them and sets cancelAnim so the useTime drain is skipped.
		if (quantity <= 0)
		{
			if (!onshit)
			{
				foreach (ShowAndHideAnim sh in shitAnim)
				{
					sh.Show();
				}
				onshit = true;
				return;
			}
			else
			{
				++quantity;
				foreach (ShowAndHideAnim sh in shitAnim)
				{
					sh.Hide();
				}
				foreach (GameObject s in shit)
				{
					s.SetActive(false);
				}

				cancelAnim = true;
			}
		}
		else
		{
			if(powerUpIndex>-1) GM.mainCar.CreateAndUsepowerUp(powerUpIndex);
			--quantity;
		}

		// Blocked after every click; Full, after time seconds, unblocks it while items remain, and
		// ShowPlus once none is left.
		block = true;
		foreach (TextMesh t in counter)
		{
			t.text = quantity.ToString("00");
		}
		iTween.PunchScale(gameObject, iTween.Hash("amount", V3.one * -0.5f, "time", 0.5f));

		// Blocker
		if (useTime > 0f && !cancelAnim)
		{
			// This drain runs only when useTime is positive and the click was not a purchase.
			foreach (OffsetAnimation o in offsetAnimation)
			{
				o.Animate(useTime, false);
			}

			if (quantity > 0)
			{
				Invoke("GoFull", useTime);
			}
		}
		else if (quantity > 0)
		{
			foreach (OffsetAnimation o in offsetAnimation)
			{
				o.Animate(time, true);
			}
		}
		else
		{
			foreach (OffsetAnimation o in offsetAnimation)
			{
				o.Animate(0f, false);
			}
		}

		if (quantity > 0)
		{
			// The same time delay applies after a purchase, since quantity is then 1.
			Invoke("Full", time);
		}
		else
		{
			ShowPlus();
		}
	}

	/// <summary>
	/// The button is left unblocked, so the next click opens the offer or completes the purchase.
	/// </summary>
	private void ShowPlus()
	{
		// Empty: clicks go to the offer.
		block = false;
	}
}
