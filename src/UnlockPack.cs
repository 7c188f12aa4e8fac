/*
 * A single overlay that presents an unlocked pack and lets the player swipe it open. Setup
 * registers the first instance as the shared manager, fits its width to the screen and keeps it
 * across scene loads; static Show then chooses the pack's textures, resets scales and tweens the
 * icon, shine and background in while blocking swipes elsewhere. Update tracks a left-button drag
 * that starts on cutZone, and once it spans more than 200 pixels ShowContent swaps the icon for
 * the contents. An iTween move of ScapeGoat serves as a timer that calls Hide, whose own move
 * calls Die, which unblocks swipes and deactivates the overlay.
 */
using UnityEngine;

public class UnlockPack : MonoBehaviour
{
	/// <summary>
	/// Slots for content images. Full packs fill every slot from the same index of their content
	/// array, so each such array needs at least as many textures as there are slots; the
	/// single-item packs use slot 3 and Mistery uses slots 2 and 4.
	/// </summary>
	public Renderer[] renderPacks;
	public Renderer iconPack;
	/// <summary>
	/// Icon textures read by Show: 0 to 4 for Adventure, Ben10, Gumball, Regular and Mistery, and 5
	/// to 8 for Adventure1, Ben10_1, Gumball1 and Regular1.
	/// </summary>
	public Texture[] packTextures;
	public Texture[] GumballPackContent;
	public Texture[] Ben10PackContent;
	public Texture[] AdventurePackContent;
	public Texture[] RegularPackContent;
	public Texture[] MisteryContent;
	public Transform shine;
	public Transform content;
	public GameObject BG;
	public GameObject arrow;
	public GameObject ScapeGoat;
	public GameObject MoneyCant, DiamondsCant;
	public Collider cutZone;
	
	/// <summary>
	/// Values without a suffix show the whole pack; values ending in 1 show one item picked by
	/// index.
	/// </summary>
	public enum Pack
	{
		Gumball,
		Gumball1,
		Adventure,
		Adventure1,
		Ben10,
		Ben10_1,
		Regular,
		Regular1,
		Mistery,
		Mistery1
	}
	
	/// <summary>
	/// Picks the single texture for the packs ending in 1 and must be below that pack's content
	/// array length; values 0 and 1 get the larger 0.75 scale.
	/// </summary>
	public static int index = 0;
	
	/// <summary>
	/// The one surviving instance; static and instance code alike work through it.
	/// </summary>
	private static UnlockPack mngr = null;
	/// <summary>
	/// Full-size targets for the grow tweens in Show, read from the transforms in Setup; oPackScale
	/// is later replaced per pack from the icon texture.
	/// </summary>
	private Vector3 oShineScale;
	private Vector3 oPackScale;
	private Vector3 oArrowPos;
	/// <summary>
	/// Screen-space press point and the farthest point to the right reached during the current
	/// drag.
	/// </summary>
	private Vector3 startPos;
	private Vector3 movePos;
	private RaycastHit hit;
	/// <summary>
	/// True while a drag that began on cutZone is still in progress.
	/// </summary>
	private bool Hiting = false;
	
	/// <summary>
	/// Must run before Show has any effect. Any call after the first, on any instance including the
	/// current manager, destroys the calling object.
	/// </summary>
	public void Setup()
	{
		if(mngr == null)
		{
			mngr = this;
			
			#region Resize
			
			// Only the x scale changes. Landscape 1920x1080: 1080/1920 = 0.5625, and
			// 0.5625/0.6666667 ≈ 0.84 narrows x; portrait 1080x1920: 0.75/0.5625 ≈ 1.33 widens it,
			// while portrait 768x1024 gives 0.75/0.75 = 1 and no change.
			Vector3 _scale = transform.localScale;
			
			if(Screen.height <= Screen.width)
			{
				// BASE : 768 x 1024 - 0.66
				float baseWidth = 0.6666667f;
				float proportion = (float)Screen.height/(float)Screen.width;
				_scale.x *= proportion/baseWidth;
			}
			else
			{
				// BASE : 1024 x 768 - 0.75
				float baseWidth = 0.75f;
				float proportion = (float)Screen.width/(float)Screen.height;
				_scale.x *= baseWidth/proportion;
			}
			
			transform.localScale = _scale;
			
			#endregion
			
			// Captured before Show first zeroes these transforms, so the prefab must be at full
			// size when Setup runs.
			mngr.oShineScale = mngr.shine.localScale;
			mngr.oPackScale = mngr.iconPack.transform.localScale;
			mngr.oArrowPos = mngr.arrow.transform.localPosition;
			// Starts fully transparent so Show can fade the alpha up to 0.75 and Hide back to 0.
			BG.renderer.material.color = new Color(0,0,0,0);
			
			// Keeps the overlay across scenes; OnLevelWasLoaded moves it in front of each new
			// camera.
			DontDestroyOnLoad(mngr.gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	private void OnLevelWasLoaded()
	{
		// Offsets along world forward, not the camera's own forward direction.
		mngr.transform.position = Camera.main.transform.position+Vector3.forward*0.5f;
	}
	
	public static void Show(Pack pck)
	{
		// Returns silently if Setup has not run yet.
		if(mngr == null) return;
		
		mngr.transform.position = Camera.main.transform.position+Vector3.forward*0.5f;
		
		// Every slot is hidden first so only the slots the chosen case fills end up visible.
		foreach(Renderer r in mngr.renderPacks)
		{
			r.enabled = false;
		}
		
		float _scale = 0;
		
		switch(pck)
		{
			case UnlockPack.Pack.Adventure:
			
				mngr.iconPack.material.mainTexture = mngr.packTextures[0];
				// Texture pixels divided by 100 give world size: a 512x256 icon targets 5.12 x
				// 2.56 x 1, which the spring tween near the end of Show grows to.
				mngr.oPackScale = new Vector3((float)mngr.packTextures[0].width/100, (float)mngr.packTextures[0].height/100,1);
				
				for(int i=0;i<mngr.renderPacks.Length;i++)
				{
					// First two slots get 0.75 and the rest 0.3; a 400x200 texture in slot 3
					// becomes 4 x 2 times 0.3, that is 1.2 x 0.6.
					_scale = (i<2)?0.75f:0.3f;
					
					mngr.renderPacks[i].material.mainTexture = mngr.AdventurePackContent[i];
					mngr.renderPacks[i].transform.localScale = new Vector3((float)mngr.AdventurePackContent[i].width/100, (float)mngr.AdventurePackContent[i].height/100,1)*_scale;
					
					if(!mngr.renderPacks[i].enabled) mngr.renderPacks[i].enabled = true;
				}
				
				// Money and diamond counters appear for full packs and are hidden for single-item
				// and Mistery packs.
				if(!mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(true);
				
				if(!mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(true);
				
			break;
			
			case UnlockPack.Pack.Adventure1:
			
				mngr.iconPack.material.mainTexture = mngr.packTextures[5];
				mngr.oPackScale = new Vector3((float)mngr.packTextures[5].width/100, (float)mngr.packTextures[5].height/100,1);
				
				// For Adventure1, indexes from 2 up use 0.45 rather than the 0.3 used by the other
				// single-item packs.
				_scale = (index<2)?0.75f:0.45f;
				
				// Whatever index is, the image goes into slot 3.
				mngr.renderPacks[3].material.mainTexture = mngr.AdventurePackContent[index];
				mngr.renderPacks[3].transform.localScale = new Vector3((float)mngr.AdventurePackContent[index].width/100, (float)mngr.AdventurePackContent[index].height/100,1)*_scale;
				mngr.renderPacks[3].enabled = true;
				
				if(mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(false);
				
				if(mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(false);
				
			break;
			
			case UnlockPack.Pack.Ben10:
			
				mngr.iconPack.material.mainTexture = mngr.packTextures[1];
				mngr.oPackScale = new Vector3((float)mngr.packTextures[1].width/100, (float)mngr.packTextures[1].height/100,1);
				
				for(int j=0;j<mngr.renderPacks.Length;j++)
				{
					_scale = (j<2)?0.75f:0.3f;
					
					mngr.renderPacks[j].material.mainTexture = mngr.Ben10PackContent[j];
					mngr.renderPacks[j].transform.localScale = new Vector3((float)mngr.Ben10PackContent[j].width/100, (float)mngr.Ben10PackContent[j].height/100,1)*_scale;
					
					if(!mngr.renderPacks[j].enabled) mngr.renderPacks[j].enabled = true;
				}
				
				if(!mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(true);
				
				if(!mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(true);
				
			break;
			
			case UnlockPack.Pack.Ben10_1:
			
				mngr.iconPack.material.mainTexture = mngr.packTextures[6];
				mngr.oPackScale = new Vector3((float)mngr.packTextures[6].width/100, (float)mngr.packTextures[6].height/100,1);
				
				_scale = (index<2)?0.75f:0.3f;
				
				mngr.renderPacks[3].material.mainTexture = mngr.Ben10PackContent[index];
				mngr.renderPacks[3].transform.localScale = new Vector3((float)mngr.Ben10PackContent[index].width/100, (float)mngr.Ben10PackContent[index].height/100,1)*_scale;
				mngr.renderPacks[3].enabled = true;
				
				if(mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(false);
				
				if(mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(false);
				
			break;
			
			case UnlockPack.Pack.Gumball:
			
				mngr.iconPack.material.mainTexture = mngr.packTextures[2];
				mngr.oPackScale = new Vector3((float)mngr.packTextures[2].width/100, (float)mngr.packTextures[2].height/100,1);
				
				for(int k=0;k<mngr.renderPacks.Length;k++)
				{
					_scale = (k<2)?0.75f:0.3f;
					
					mngr.renderPacks[k].material.mainTexture = mngr.GumballPackContent[k];
					mngr.renderPacks[k].transform.localScale = new Vector3((float)mngr.GumballPackContent[k].width/100, (float)mngr.GumballPackContent[k].height/100,1)*_scale;
					
					if(!mngr.renderPacks[k].enabled) mngr.renderPacks[k].enabled = true;
				}
				
				if(!mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(true);
				
				if(!mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(true);
				
			break;
			
			case UnlockPack.Pack.Gumball1:
			
				mngr.iconPack.material.mainTexture = mngr.packTextures[7];
				mngr.oPackScale = new Vector3((float)mngr.packTextures[7].width/100, (float)mngr.packTextures[7].height/100,1);
				
				_scale = (index<2)?0.75f:0.3f;
				
				mngr.renderPacks[3].material.mainTexture = mngr.GumballPackContent[index];
				mngr.renderPacks[3].transform.localScale = new Vector3((float)mngr.GumballPackContent[index].width/100, (float)mngr.GumballPackContent[index].height/100,1)*_scale;
				mngr.renderPacks[3].enabled = true;
				
				if(mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(false);
				
				if(mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(false);
				
			break;
			
			case UnlockPack.Pack.Regular:
			
				mngr.iconPack.material.mainTexture = mngr.packTextures[3];
				mngr.oPackScale = new Vector3((float)mngr.packTextures[3].width/100, (float)mngr.packTextures[3].height/100,1);
				
				for(int l=0;l<mngr.renderPacks.Length;l++)
				{
					_scale = (l<2)?0.75f:0.3f;
					
					mngr.renderPacks[l].material.mainTexture = mngr.RegularPackContent[l];
					mngr.renderPacks[l].transform.localScale = new Vector3((float)mngr.RegularPackContent[l].width/100, (float)mngr.RegularPackContent[l].height/100,1)*_scale;
					
					if(!mngr.renderPacks[l].enabled) mngr.renderPacks[l].enabled = true;
				}
				
				if(!mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(true);
				
				if(!mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(true);
				
			break;
			
			case UnlockPack.Pack.Regular1:
			
				mngr.iconPack.material.mainTexture = mngr.packTextures[8];
				mngr.oPackScale = new Vector3((float)mngr.packTextures[8].width/100, (float)mngr.packTextures[8].height/100,1);
				
				_scale = (index<2)?0.75f:0.3f;
				
				mngr.renderPacks[3].material.mainTexture = mngr.RegularPackContent[index];
				mngr.renderPacks[3].transform.localScale = new Vector3((float)mngr.RegularPackContent[index].width/100, (float)mngr.RegularPackContent[index].height/100,1)*_scale;
				mngr.renderPacks[3].enabled = true;
				
				if(mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(false);
				
				if(mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(false);
				
			break;
			
			case UnlockPack.Pack.Mistery:
			
				// Mistery shows two content images, in slots 2 and 4, both at half size.
				_scale = 0.5f;
				
				mngr.iconPack.material.mainTexture = mngr.packTextures[4];
				mngr.oPackScale = new Vector3((float)mngr.packTextures[4].width/100, (float)mngr.packTextures[4].height/100,1);
				
				mngr.renderPacks[2].material.mainTexture = mngr.MisteryContent[0];
				mngr.renderPacks[2].transform.localScale = new Vector3((float)mngr.MisteryContent[0].width/100, (float)mngr.MisteryContent[0].height/100,1)*_scale;
				mngr.renderPacks[2].enabled = true;
				
				mngr.renderPacks[4].material.mainTexture = mngr.MisteryContent[1];
				mngr.renderPacks[4].transform.localScale = new Vector3((float)mngr.MisteryContent[1].width/100, (float)mngr.MisteryContent[1].height/100,1)*_scale;
				mngr.renderPacks[4].enabled = true;
				
				if(mngr.MoneyCant.activeSelf)
					mngr.MoneyCant.SetActive(false);
				
				if(mngr.DiamondsCant.activeSelf)
					mngr.DiamondsCant.SetActive(false);
				
			break;
		
		}
		
		// Reactivates the overlay that Die deactivated and re-arms cutZone so Update can detect a
		// new swipe.
		mngr.gameObject.SetActive(true);
		mngr.cutZone.enabled = true;
		mngr.arrow.transform.localPosition = mngr.oArrowPos;
		// Content starts at zero and stays hidden until ShowContent grows it; shine and icon grow
		// back to their stored sizes.
		mngr.content.transform.localScale = Vector3.zero;
		mngr.shine.localScale = Vector3.zero;
		mngr.iconPack.transform.localScale = Vector3.zero;
		
		// The arrow ping-pongs 1.2 local units to the right. Every tween here uses unscaled time,
		// so it still plays when the game's time scale is zero.
		iTween.MoveTo(mngr.arrow, iTween.Hash("x", mngr.arrow.transform.localPosition.x+1.2f,	"time", 1,
																					"islocal", true,
																					"looptype", iTween.LoopType.pingPong,
																					"ignoretimescale", true, 
																					"easetype", iTween.EaseType.linear));
		
		iTween.ColorTo(mngr.BG, iTween.Hash("a",.75f, "time", 0.5f, "ignoretimescale", true));
		iTween.ScaleTo(mngr.shine.gameObject, iTween.Hash("scale", mngr.oShineScale, "time", .5f, "ignoretimescale", true));
		iTween.ScaleTo(mngr.iconPack.gameObject, iTween.Hash("scale", mngr.oPackScale, "time", .5f, "easetype", iTween.EaseType.spring, "ignoretimescale", true));
		
		// Stays blocked until Die clears it.
		SwipeCupControl.BlockSwipe = true;
	}
	
	private void ShowContent()
	{
		// Turning off the cut zone and ending the swipe stop Update from calling ShowContent again
		// on the following frames of the same drag, or at the next press.
		mngr.cutZone.enabled = false;
		mngr.Hiting = false;
		
		// The icon shrinks away while the content grows to unit scale.
		iTween.ScaleTo(mngr.iconPack.gameObject, iTween.Hash("scale", Vector3.zero, "time", .5f, "easetype", iTween.EaseType.spring, "ignoretimescale", true));
		iTween.ScaleTo(mngr.content.gameObject, iTween.Hash("scale", Vector3.one, "time", .5f, "easetype", iTween.EaseType.spring, "ignoretimescale", true));
		
		PlaySound.Play("CREAR-thanks-purchase");
		
		// ScapeGoat's move is only a 3.5 second delay; stopping its running tween first keeps an
		// earlier move and callback from running alongside. Callbacks are looked up by method
		// name, so renaming Hide or Die breaks the chain without a compile error.
		iTween.Stop(mngr.ScapeGoat);
		iTween.MoveTo(mngr.ScapeGoat, iTween.Hash("x", 8, "time", 3.5f, "ignoretimescale",true , "oncomplete", "Hide", "oncompletetarget", mngr.gameObject));
	}
	
	private void Hide()
	{
		// The icon is already at zero from ShowContent, so only background, shine and content need
		// to go.
		iTween.ColorTo(mngr.BG, iTween.Hash("a",0f, "time", 0.5f, "ignoretimescale", true));
		iTween.ScaleTo(mngr.shine.gameObject, iTween.Hash("scale", Vector3.zero, "time", .5f, "ignoretimescale", true));
		iTween.ScaleTo(mngr.content.gameObject, iTween.Hash("scale", Vector3.zero, "time", .5f, "easetype", iTween.EaseType.spring, "ignoretimescale", true));
		
		iTween.Stop(mngr.ScapeGoat);
		// A half-second move, matching the fade length, delays Die until the fade-out ends.
		iTween.MoveTo(mngr.ScapeGoat, iTween.Hash("x", -8, "time", .5f, "ignoretimescale",true , "oncomplete", "Die", "oncompletetarget", mngr.gameObject));
	}
	
	
	private void Die()
	{	
		// Ends the cycle; the overlay stays inactive until the next Show.
		SwipeCupControl.BlockSwipe = false;
		mngr.gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(mngr != null)
		{
			// Turns half a degree per frame, so spin speed follows frame rate.
			mngr.shine.Rotate(0,0,.5f);
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Input.GetMouseButtonDown(0))
			{
				// A drag starts only when the press lands on cutZone; while cutZone is disabled
				// the raycast cannot hit it, so no drag begins outside the window between Show and
				// ShowContent.
				if(Physics.Raycast(ray, out hit, Camera.main.farClipPlane))
				{
					if(hit.collider == cutZone)
					{
						mngr.movePos = Input.mousePosition;
						mngr.startPos = mngr.movePos;
						mngr.Hiting = true;
					}
				}
			}
			
			if(Input.GetMouseButton(0) && mngr.Hiting)
			{
				// If the ray hits nothing the drag state is kept; only hitting a different
				// collider cancels it.
				if(Physics.Raycast(ray, out hit, Camera.main.farClipPlane))
				{
					if(hit.collider == cutZone)
					{
						// Only moves further right advance movePos, so moving back left never
						// shrinks the measured distance.
						if(Input.mousePosition.x > mngr.movePos.x)
						{
							mngr.movePos = Input.mousePosition;
						}
					}
					else
					{
						// Zeroing both points makes the distance check below read zero, so a new
						// press on cutZone is needed.
						mngr.movePos = Vector3.zero;
						mngr.startPos = Vector3.zero;
						mngr.Hiting = false;
					}
				}
				
				// 200px EJE X - Entre otra cosa para evitar que se pueda hacer sólo con un click
				if((mngr.movePos-mngr.startPos).magnitude > 200)
				{
					// Fires once the drag spans more than 200 pixels: a start at x 100 with the
					// farthest point at x 320 gives 220 and opens the pack.
					mngr.ShowContent();
				}
			}
		}
	}
}
