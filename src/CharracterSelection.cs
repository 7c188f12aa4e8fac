/*
 * Builds a character picker from this object's children. Every grandchild whose name holds an
 * underscore becomes a CharDef keyed by its collider, locked unless GhostPrefs stores 1 under its
 * name. A released tap on an unlocked character selects it and swaps its texture for a highlighted
 * one. A tap on a locked character remembers the pick and opens the buy popup, and
 * UnlockCharacterSeed finishes the purchase. The arrows switch between two groups, and the chosen
 * group is saved with each selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharracterSelection : MonoBehaviour
{
	private string[] AdventureTime = { "Princess", "Finn", "Jake", "Marcelline" };
	private string[] Ben10 = { "Gwen", "Rook", "Ben", "Kevin" };
	private string[] Gumball = { "Gumball", "Penny", "Darwin", "Richard" };
	private string[] RegularShow = { "Skips", "Rigby", "Mordecai", "Muscle" };

    private enum Group { One = 0, Two = 1 }
	/// <summary>
	/// Overwritten in Awake: a stored "Two" gives Two, and any other value or none gives One.
	/// </summary>
	private Group groupEnable = Group.Two;

	public Camera MyCam;
    public GameObject BuyPopUp;
	public ShowAndHideAnim group1, group2;
	public BasicButton arrowLeft, arrowRight;
	/// <summary>
	/// Holds the selected character's renderer, while backText holds the texture it had before the
	/// highlight; that texture is restored when another character is chosen.
	/// </summary>
	private Renderer back = null;
	private Texture backText;

    // Agregado para no tener que buscar
    private Collider lastCollider;
	public CharDef lastChar;

    private Dictionary<Collider, CharDef> chars;

    public class CharDef
    {
        public string name { get; set; }

        public string price { get; set; }

        public int package { get; set; }

        public bool locked { get; set; }

        public Transform priceBox { get; set; }
    }

    // Guarda si el container de packages tiene que estar Cerrado
    public static bool uCantBuyMeNigga = false;
    private void Awake()
    {
        groupEnable = (GhostPrefs.GetString("Group", "One") == "Two") ? Group.Two : Group.One;
        chars = new Dictionary<Collider, CharDef>(transform.childCount);

        arrowLeft.onClick += LeftPress;
        arrowRight.onClick += RightPress;

        // Armo todo
        chars.Clear();
		// Builds the table. A character saved as the current one gets selected here, and because
		// back is still null, that first selection saves nothing.
		UnchaseCharacters();

        ShowGrouptype();

        // Les estoy forzando el que tiene que estar por GhostPrefs
        arrowLeft.block = true;
        arrowRight.block = true;

        iTween.ColorTo(arrowLeft.gameObject, iTween.Hash("a", 0, "time", 0.0f));
        iTween.ColorTo(arrowRight.gameObject, iTween.Hash("a", 0, "time", 0.0f));
    }

    public void UnchaseCharacters()
    {
        // Null until Awake creates the table, so a call before that does nothing. Clearing first
        // matters because GroupBy uses Add, which throws on a collider already present.
        if (chars == null)
            return;

        chars.Clear();
        // Recorro todos los grupos
        foreach (Transform group in transform)
        {
            GroupBy(group);
        }
    }

    void OnDestroy()
    {
        arrowLeft.onClick -= LeftPress;
        arrowRight.onClick -= RightPress;
    }

    void GroupBy(Transform parent)
    {
        // Recorro los hijos
        foreach (Transform child in parent)
        {
            // A child named "Icon_Finn" gives the name "Finn", and a child without an underscore
            // is skipped. Each kept child needs a "PriceBoxChar" child holding a "PriceTextChar"
            // TextMesh.
            string[] childName = child.name.Split('_');
            if (childName.Length > 1)
            {
                Transform priceBox = child.FindChild ("PriceBoxChar");
                // Parece un personaje, lo agrego
				CharDef charDef = new CharDef()
                    {
                        name = childName[1],
                        locked = (GhostPrefs.GetInt(childName[1], 0) == 1) ? false : true,
                        package = CharacterPackage(childName[1]),
                        priceBox = priceBox,
                        price = priceBox.FindChild("PriceTextChar").GetComponent<TextMesh>().text
                    };

                // Busco el último colocado
                if (!charDef.locked)
                {
					priceBox.gameObject.SetActive(false);
					if (charDef.name.Equals(RaceCharracterSelection.CharracterName))
                    {
						SelectCharacter(child.renderer);
					}
                }

				// A kept child without a collider gives a null key, which Add rejects with an
				// exception.
				chars.Add(child.collider, charDef);
            }
        }
    }

    /// <summary>
    /// Returns the index of the list that holds charName: "Rook" gives 1, and a name in none of the
    /// four lists gives -1.
    /// </summary>
    int CharacterPackage(string charName)
    {
        // Verifico si el personaje pertenece a alguno de los paquetes
        foreach (string advenChar in AdventureTime)
            if (advenChar.Equals(charName))
                return 0;

        // Ben10
        foreach (string ben10Char in Ben10)
            if (ben10Char.Equals(charName))
                return 1;

        // Gumball
        foreach (string gumbChar in Gumball)
            if (gumbChar.Equals(charName))
                return 2;

        // Regular show
        foreach (string regularChar in RegularShow)
            if (regularChar.Equals(charName))
                return 3;

        return -1;
    }

	/// <summary>
	/// False fades both arrows out over 0.5 s and blocks them; true lets ShowGrouptype pick which
	/// one to show.
	/// </summary>
	public void Arrows(bool active)
	{
		if(active)
		{ ShowGrouptype(); }
		else
		{
	    	arrowLeft.block = true;
			arrowRight.block = true;
			iTween.ColorTo(arrowLeft.gameObject, iTween.Hash("a", 0, "time", .5f));
			iTween.ColorTo(arrowRight.gameObject, iTween.Hash("a", 0, "time", .5f));
		}
	}

    void LeftPress()
    {
        groupEnable = Group.One;
        ShowGrouptype();
    }

    void RightPress()
    {
        groupEnable = Group.Two;
        ShowGrouptype();
    }

    /// <summary>
    /// Two shows only the left arrow and calls Show on both groups. One shows only the right arrow
    /// and calls Hide on both. The hidden arrow is also blocked.
    /// </summary>
    void ShowGrouptype()
    {
        if (groupEnable == Group.Two)
        {
            iTween.ColorTo(arrowRight.gameObject, iTween.Hash("a", 0, "time", .25f));
            arrowRight.block = true;
            iTween.ColorTo(arrowLeft.gameObject, iTween.Hash("a", 1, "time", .25f));
            arrowLeft.block = false;

            group2.Show();
            group1.Show();
        }
        else if (groupEnable == Group.One)
        {
            iTween.ColorTo(arrowRight.gameObject, iTween.Hash("a", 1, "time", .25f));
            arrowRight.block = false;
            iTween.ColorTo(arrowLeft.gameObject, iTween.Hash("a", 0, "time", .25f));
            arrowLeft.block = true;

            group1.Hide();
            group2.Hide();
        }
    }

    /// <summary>
    /// Reselecting the current character does nothing. Otherwise the previous character's highlight
    /// texture is unloaded and its original texture restored, and only then is the new choice saved
    /// with the current group and punched. backText must be read before loading, because the
    /// highlight name is built from it: the last character is replaced by "2", so "Card1" loads
    /// "Textures/CharactersInterface/Card2".
    /// </summary>
    void SelectCharacter(Renderer newChar)
    {
        if (newChar == back)
            return;

        if (back != null)
        {
			Resources.UnloadAsset(back.material.mainTexture);
            back.material.mainTexture = backText;
			RaceCharracterSelection.SaveCharracter(newChar.gameObject);
            GhostPrefs.SetString("Group", groupEnable.ToString());
			
			iTween.PunchScale(newChar.gameObject, iTween.Hash("x", 0.75f, "y", 0.75f));
        }

        backText = newChar.material.mainTexture;
        back = newChar;

		newChar.material.mainTexture = Resources.Load("Textures/CharactersInterface/" + backText.name.Substring(0, backText.name.Length - 1) + "2", typeof(Texture)) as Texture;
    }

    /// <summary>
    /// Relies on lastChar and lastCollider from the last tap on a locked character in Update. It
    /// hides the price, stores 1 so later builds load the character unlocked, and selects it.
    /// </summary>
    public void UnlockCharacterSeed()
    {
		lastChar.priceBox.gameObject.SetActive(false);
		lastChar.locked = false;
        GhostPrefs.SetInt(lastChar.name, 1);
        SelectCharacter(lastCollider.renderer);
    }
	
	void Update()
	{
        // While this static flag is set, taps on characters are ignored.
        if (uCantBuyMeNigga)
            return;

		// A tap counts only on release, with distPosMag under 30 and a collider under the touch
		// that belongs to the table.
		if (Input.GetMouseButtonUp(0))
		{	if(Mouse.GetTouch.distPosMag < 30 
			&& Mouse.GetTouch.currentColl != null)
			{	Collider col  = Mouse.GetTouch.currentColl;
				if (chars.ContainsKey(col))
				{
					if (!chars[col].locked)
                    {
                        PlaySound.Play("ButtonGeneric");
                        SelectCharacter(col.transform.renderer);
                    }
					else
					{
	                    PlaySound.Play("ButtonGeneric");
						lastCollider = col;
						// Remembered for UnlockCharacterSeed. The package and name go to
						// BuyCharracter's statics before the popup opens.
						lastChar = chars[col];
						BuyCharracter.currentPackage	= chars[col].package;
						BuyCharracter.megatron			= chars[col].name;
						BuyPopUp.SetActive(true);
					}	
				}
			}
		}
	}
}
