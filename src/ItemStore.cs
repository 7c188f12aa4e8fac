/*
 * Lets the player pick the item currently centred in a swipe list. Tapping the item freezes
 * swiping and pulses its buy and cancel buttons. Clicking either button of that same item then
 * pulses the button and unfreezes swiping. MyState holds which of these two phases Update is
 * handling.
 */
using UnityEngine;

public class ItemStore : MonoBehaviour
{
	private Item MyState; 
	public Swipe MySwipe; 
	public SwipeControl MySwipeControl; 
	private GameObject MyItem; 
	private Vector3 MouseCurrentPos; 
	
	void Update()
	{
		switch (MyState)
		{
			case Item.Normal:
				{
					if (Input.GetMouseButtonDown(0))
					{
						MyItem = MySwipe.objs[MySwipeControl.currentValue].gameObject;
						
						if (RaycastImpact(MyItem.collider))
							MouseCurrentPos = Input.mousePosition;
					}
					
					if (Input.GetMouseButtonUp(0))
					{
						// A tap counts only when the release is over the same collider at exactly
						// the press position; any drag changes the position, and the reset below
						// stops a stale press from matching.
						if (RaycastImpact(MyItem.collider) && Input.mousePosition == MouseCurrentPos)
						{
							MySwipe.enabled = false;
							MySwipeControl.enabled = false;
							iTween.PunchScale (MyItem.transform.FindChild("btnBuy").gameObject, iTween.Hash("x", 0.15f, "y", 0.15f, "islocal",true));
							iTween.PunchScale (MyItem.transform.FindChild("btnCancel").gameObject, iTween.Hash("x", 0.15f, "y", 0.15f, "islocal",true));

							MyState = Item.Buy;
						}
						MouseCurrentPos = Vector3.zero;
					}
				} break; 
			case Item.Buy:
				{
					if (Input.GetMouseButtonDown(0))
					{
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit, 20))
						{
							if (hit.transform.name == "btnBuy" || hit.transform.name == "btnCancel")
							{
								// Both button names take this same path, and the parent check
								// ignores buttons that belong to other items in the list.
								if (hit.transform.parent == MyItem.transform)
								{
									iTween.PunchScale (hit.transform.gameObject, iTween.Hash("x", 0.15f, "y", 0.15f, "islocal",true));
									MySwipe.enabled = true;
									MySwipeControl.enabled = true;
									MyState = Item.Normal;
								}
							}
						}
					}
					
				} break;
		}
	}
	
	/// <summary>
	/// Tests the ray against this one collider only, up to 20 units from the camera, so other
	/// objects in front do not block it.
	/// </summary>
	bool RaycastImpact(Collider _Collider)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	
		RaycastHit hit;
		if (_Collider.Raycast(ray, out hit, 20))
		{
			return true;
		}
		return false;
	}
	private enum Item{
		Normal,
		Buy
	};
}
