/*
 * Tracks the player's coin and diamond totals, persists them through GhostPrefs, and handles the
 * store side of in-app purchases. PurchaseData starts an inventory query whose handlers fill the
 * price and ownership dictionaries. BuyMoreCoins and the BuyDouble methods start purchases;
 * AddQuantity and BuySuccess apply the results. Pack grants and code unlocks write unlock keys
 * straight to GhostPrefs. GameMoney and GameDiamonds are shared static totals: callers change them
 * in memory and must call SaveMoney or SaveDiamonds before anything calls LoadMoney or
 * LoadDiamonds, because loading overwrites the in-memory value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Money : MonoBehaviour
{
   //Maximun values that can be achived in the game
    public const int MAX_MONEY = 9999999;
    public const int MAX_DIAMONDS = 9999999;

    public enum InApp{Coins, Diamonds};
 
    //Item id's
    public const string BigBank = "com.elrador.cnrace.bigbank";
    public const string PKMoney = "com.elrador.cnrace.";
    public const string PKMoney01 = "com.elrador.cnrace.cnpk001";
    public const string PKMoney02 = "com.elrador.cnrace.cnpk002";
    public const string PKMoney03 = "com.elrador.cnrace.cnpk003";
    public const string PKDiamonds01 = "com.elrador.cnrace.dmpk0001";
    public const string PKDiamonds02 = "com.elrador.cnrace.dmpk002";
    public const string PKDiamonds03 = "com.elrador.cnrace.dmpk003";
    public const string DoubleCoin = "com.elrador.cnrace.doublecoin";
    public const string DoubleDiamond = "com.elrador.cnrace.doublediamond";
  
    /// <summary>
    /// These four pack ids are queried by PurchaseData, recorded as owned in ProductList, and
    /// granted once each through AddQuantity.
    /// </summary>
    public const string PKRegularShow = "com.elrador.cnrace.regularshowpack";
    public const string PKBen10 = "com.elrador.cnrace.ben10pack";
    public const string PKGumball = "com.elrador.cnrace.gumballpack";
    public const string PKAdventure = "com.elrador.cnrace.adventuretimepack";
    
    /// <summary>
    /// Shared running totals read and changed by every method here. HeaderMoney and HeaderDiamonds
    /// reload them from storage, which discards any change that has not been saved.
    /// </summary>
    public static int GameMoney, GameDiamonds;
    /// <summary>
    /// Set to true by BuySuccess; while a flag is true, the matching BuyDouble method refuses to
    /// start a purchase.
    /// </summary>
    public static bool DoubleCoins, DoubleDiamonds;

    /// <summary>
    /// Maps product id to the price string from the last successful inventory query. ProductList
    /// rebuilds it each time.
    /// </summary>
    public static Dictionary<string, string> InAppPrices = new Dictionary<string, string>();
    /// <summary>
    /// Maps product id to purchase token, but only for the double items and the four packs found
    /// among the player's purchases.
    /// </summary>
    public static Dictionary<string, string> ExistingPurchases = new Dictionary<string, string>();

    public delegate void ActionError(string error);
    public delegate void ActionGood(string text);

    /// <summary>
    /// BuyDoubleSuccess receives the purchased product id. BuyDoubleFail receives either the
    /// store's error text or a fixed message when the item is already owned.
    /// </summary>
    public static event ActionGood BuyDoubleSuccess;
    public static event ActionError BuyDoubleFail;

    public static string buyStat = string.Empty;
    public static string PackageBought = string.Empty;

    #region Save and Load Money and Diamonds - [X]
    //Save money values to Ghostprefs
    public static void SaveMoney()
    {
        // Writes the smaller of the total and the cap. For example, 9999000 + 5000 = 10004000 is
        // stored as 9999999, while GameMoney keeps 10004000 until it is reloaded.
        GhostPrefs.SetInt("Money", GameMoney < MAX_MONEY ? GameMoney : MAX_MONEY );
		// Runs after every money save, so the achievement is reported again on each save while the
		// unclamped total is at least 10000.
		Money.MoneyAchievement();
    }

    //Save diamonds values to Ghostprefs
    public static void SaveDiamonds()
    {
        GhostPrefs.SetInt("Diamonds", GameDiamonds < MAX_DIAMONDS ? GameDiamonds : MAX_DIAMONDS );
    }

	public static void MoneyAchievement()
	{
	    if(GameMoney >= 10000)
		{
			GooglePlayAchievements.ReportAchievement("ACHIEVEMENT_ID_PLACEHOLDER", 100f);
		}
	}

    //Load money from ghostprefs
    public static void LoadMoney()
    {
        // A first run with no saved key starts the player with 1000 coins.
        GameMoney = GhostPrefs.GetInt("Money", 1000);
    }

    //load diamonds from ghostprefs
    public static void LoadDiamonds()
    {
        // A first run with no saved key starts the player with 50 diamonds.
        GameDiamonds = GhostPrefs.GetInt("Diamonds",50);
    }

    //Set Text in asset in money panel
    public static void HeaderMoney(TextMesh text)
    {
        // Reloading means the header shows the saved, clamped value, not any unsaved in-memory
        // change.
        LoadMoney();
        // Pads to seven digits, so 1000 shows as "0001000". The cap of 9999999 fits exactly.
        text.text = string.Format("{0}", GameMoney.ToString("0000000"));
    }


    //Set Text in asset in diamond panel
    public static void HeaderDiamonds(TextMesh text)
    {
        LoadDiamonds();
        text.text = string.Format("{0}", GameDiamonds.ToString("0000000"));
    }

    #endregion

    #region Load price in the store - [X]

    #region Load the price of the item - [X]
    //Load the itemis in the store 
    public static void PurchaseData()
    {
        // Twelve ids are queried: three coin packs, the four content packs, the two double items
        // and three diamond packs.
        string[] SKUs = { PKMoney01, PKMoney02, PKMoney03, PKAdventure, PKBen10, PKGumball, PKRegularShow,DoubleCoin, DoubleDiamond, PKDiamonds01, PKDiamonds02, PKDiamonds03 };
        // Both handlers are attached before the query starts so its result is caught. Whichever
        // handler fires detaches both, so repeated calls do not stack them.
        GoogleIABManager.queryInventorySucceededEvent += ProductList;
        GoogleIABManager.queryInventoryFailedEvent += SimpleError;
        GoogleIAB.queryInventory(SKUs);
    }

    //Save the prices in a Dictionary
    private static void ProductList(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuinfo)
    {
        GoogleIABManager.queryInventorySucceededEvent -= ProductList;
        GoogleIABManager.queryInventoryFailedEvent -= SimpleError;

        // Clearing first makes both dictionaries reflect only the latest query.
        InAppPrices.Clear();
        ExistingPurchases.Clear();
        foreach (GoogleSkuInfo prod in skuinfo)
        {
            // The guard stops a repeated product id from making Dictionary.Add throw. The first
            // entry wins.
            if (!InAppPrices.ContainsKey(prod.productId))
            {
                InAppPrices.Add(prod.productId, prod.price);
            }
        }

        foreach (GooglePurchase purc in purchases)
        {
            // Only the two double items and the four packs are recorded. Coin and diamond pack
            // purchases are left out of ExistingPurchases.
            switch (purc.productId)
            {
                case DoubleCoin:
                    if (!ExistingPurchases.ContainsKey(purc.productId))
                    {
                        ExistingPurchases.Add(purc.productId, purc.purchaseToken);
                    }
                    break;

                case DoubleDiamond:
                    if (!ExistingPurchases.ContainsKey(purc.productId))
                    {
                        ExistingPurchases.Add(purc.productId, purc.purchaseToken);
                    }
                    break;

                case PKAdventure:
                    if (!ExistingPurchases.ContainsKey(purc.productId))
                    {
                        ExistingPurchases.Add(purc.productId, purc.purchaseToken);
                    }
                    break;
		
                case PKBen10:
                    if (!ExistingPurchases.ContainsKey(purc.productId))
                    {
                        ExistingPurchases.Add(purc.productId, purc.purchaseToken);
                    }
                    break;
		
                case PKGumball:
                    if (!ExistingPurchases.ContainsKey(purc.productId))
                    {
                        ExistingPurchases.Add(purc.productId, purc.purchaseToken);
                    }
                    break;
		
                case PKRegularShow:
                    if (!ExistingPurchases.ContainsKey(purc.productId))
                    {
                        ExistingPurchases.Add(purc.productId, purc.purchaseToken);
                    }
                    break;
            }
        }
    }


    //Listen if there is a problem with the load on item
    private static void SimpleError(string error)
    {
        // On failure the error text is dropped and both dictionaries keep whatever the previous
        // successful query left in them.
        GoogleIABManager.queryInventorySucceededEvent -= ProductList;
        GoogleIABManager.queryInventoryFailedEvent -= SimpleError;
    }
    #endregion

    #region Purchase Item - [X]
    public static void BuyMoreCoins(string code)
    {
        // Starts the store purchase with the payload "PurchaseGood". No result listener is
        // attached here.
        GoogleIAB.purchaseProduct(code, "PurchaseGood");
    }

    #endregion

    #endregion

    #region Quantity Store - [X]
    //Lsiten if the user wants to add a quantity
    public static void AddQuantity(string idCode)
    {
        // A product id not listed below does nothing.
        switch (idCode)
        {
            case PKMoney01:
                // Coin packs add 5000, 12000 or 25000. For example, a saved 1000 becomes 6000
                // after PKMoney01.
                GameMoney += 5000;
                SaveMoney();
                IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
                break;
            case PKMoney02:
                GameMoney += 12000;
                SaveMoney();
                IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
                break;
            case PKMoney03:
                GameMoney += 25000;
                SaveMoney();
                IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
                break;
            case PKDiamonds01:
                // Diamond packs add 1000, 2000 or 3000 and save through the diamond cap.
                GameDiamonds += 1000;
                SaveDiamonds();
                IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
                break;
            case PKDiamonds02:
                GameDiamonds += 2000;
                SaveDiamonds();
                IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
                break;
            case PKDiamonds03:
                GameDiamonds += 3000;
                SaveDiamonds();
                IM.ShowPopUp(PopUpBasic.PredefMessage.BuySuccefull);
                break;

            case PKGumball:
                // The grant, including coins and diamonds, happens inside the PackStore call. The
                // unlock panel opens only when that call reports a first-time grant.
                if(GumballPackStore())
                {
                    UnlockPack.Show(UnlockPack.Pack.Gumball);
                }
                PackageBought = "Adventure Time";
                // Parts and characters are refreshed whether or not the grant happened, so the
                // store view matches the stored unlock keys.
                foreach (CustomPart part in IM.Manager.partsManager)
                {
                    part.UnchaseItems();
                }
                IM.Manager.charsManager.UnchaseCharacters();
                // The headers reload from GhostPrefs, which already holds the totals PackStore
                // saved.
                HeaderMoney(IM.Manager.money);
                HeaderDiamonds(IM.Manager.diamonds);
                break;
            case PKAdventure:
                if (AdventureTimePackStore())
                {
                    UnlockPack.Show(UnlockPack.Pack.Adventure);
                }
                PackageBought = "Adventure Time";
                foreach (CustomPart part in IM.Manager.partsManager)
                {
                    part.UnchaseItems();
                }
                IM.Manager.charsManager.UnchaseCharacters();
                HeaderMoney(IM.Manager.money);
                HeaderDiamonds(IM.Manager.diamonds);
                break;
            case PKRegularShow:
                if (RegularShowPackStore())
                {
                    UnlockPack.Show(UnlockPack.Pack.Regular);
                }
                PackageBought = "Adventure Time";
                foreach (CustomPart part in IM.Manager.partsManager)
                {
                    part.UnchaseItems();
                }
                IM.Manager.charsManager.UnchaseCharacters();
                HeaderMoney(IM.Manager.money);
                HeaderDiamonds(IM.Manager.diamonds);
                break;
            case PKBen10:
                if (Ben10PackStore())
                {
                    UnlockPack.Show(UnlockPack.Pack.Ben10);
                }
                PackageBought = "Adventure Time";
                foreach (CustomPart part in IM.Manager.partsManager)
                {
                    part.UnchaseItems();
                }
                IM.Manager.charsManager.UnchaseCharacters();
                HeaderMoney(IM.Manager.money);
                HeaderDiamonds(IM.Manager.diamonds);
                break;
        }
    }
    #endregion

    #region Packages - [X]
    #region Show Regular Show Package Unlock - [X]
    //The user have the package and here the content is unlocked
    public static readonly string[] RegularShowContent = new string[]
                   { "Mordecai", "Muscle", "CHS-013", "WHL-011", "ESC-009" };

    /// <summary>
    /// Grants the pack once: it sets all five unlock keys, adds 2000 coins and 1000 diamonds, and
    /// saves. It returns true only on that first call.
    /// </summary>
    public static bool RegularShowPackStore()
    {
        // A stored 1 means the pack was already granted, so nothing is changed and false is
        // returned.
        if (Convert.ToBoolean(GhostPrefs.GetInt("RegularShowPackStore", 0)))
        {
            return false;
        }
        else
        {
            GhostPrefs.SetInt("CHS-013", 1);
            GhostPrefs.SetInt("WHL-011", 1);
            GhostPrefs.SetInt("ESC-009", 1);
            GhostPrefs.SetInt("Muscle", 1);
            GhostPrefs.SetInt("Mordecai", 1);

            GameMoney += 2000;
            GameDiamonds += 1000;
            SaveMoney();
            SaveDiamonds();
            // The flag is written only after the rewards are saved, so the next call returns
            // false.
            GhostPrefs.SetInt("RegularShowPackStore", 1);
            return true;
        }
    }

    /// <summary>
    /// Unlocks one item at a time: the first entry of RegularShowContent whose key is still 0 gets
    /// set to 1 and its position goes into UnlockPack.index. It returns false once every entry is
    /// unlocked.
    /// </summary>
    public static bool RegularShowContentPack()
    {
        for (int i = 0; i < RegularShowContent.Length; i++)
        {
            // For example, if "Mordecai" and "Muscle" are already 1, the loop stops at "CHS-013",
            // sets it, and stores index 2.
            if (GhostPrefs.GetInt(RegularShowContent[i], 0) == 0)
            {
                GhostPrefs.SetInt(RegularShowContent[i], 1);
                UnlockPack.index = i;
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Gumball Unlock - [X]
    //The user have the package and here the content is unlocked
    public static readonly string[] GumballContent = new string[]
                   { "Darwin", "Richard", "CHS-019", "WHL-008", "ESC-006" };

    /// <summary>
    /// Same one-time grant as RegularShowPackStore, using its own five keys and the
    /// GumballPackStore flag.
    /// </summary>
    public static bool GumballPackStore()
    {
        if (Convert.ToBoolean(GhostPrefs.GetInt("GumballPackStore", 0)))
        {
            return false;
        }
        else
        {
            GhostPrefs.SetInt("CHS-019", 1);
            GhostPrefs.SetInt("WHL-008", 1);
            GhostPrefs.SetInt("ESC-006", 1);
            GhostPrefs.SetInt("Darwin", 1);
            GhostPrefs.SetInt("Richard", 1);

            GameMoney += 2000;
            GameDiamonds += 1000;
            SaveMoney();
            SaveDiamonds();
            GhostPrefs.SetInt("GumballPackStore", 1);
            return true;
        }
    }

    /// <summary>
    /// Same one-at-a-time unlock as RegularShowContentPack, walking GumballContent in order.
    /// </summary>
    public static bool GumballContentPack()
    {
        for (int i = 0; i < GumballContent.Length; i++)
        {
            if (GhostPrefs.GetInt(GumballContent[i], 0) == 0)
            {
                GhostPrefs.SetInt(GumballContent[i], 1);
                UnlockPack.index = i;
                return true;
            }
        }
        return false;
    }
    #endregion

    #region AdventureTime Unlock - [X]
    //The user have the package and here the content is unlocked
    public static readonly string[] AdventureTimeContent = new string[]
                   { "Princess", "Finn", "CHS-018", "WHL-015", "ESC-015" };

    /// <summary>
    /// Same one-time grant as RegularShowPackStore, using its own five keys and the
    /// AdventureTimePackStore flag.
    /// </summary>
    public static bool AdventureTimePackStore()
    {
        if (Convert.ToBoolean(GhostPrefs.GetInt("AdventureTimePackStore", 0)))
        {
            return false;
        }
        else
        {
            GhostPrefs.SetInt("CHS-018", 1);
            GhostPrefs.SetInt("WHL-015", 1);
            GhostPrefs.SetInt("ESC-015", 1);
            GhostPrefs.SetInt("Princess", 1);
            GhostPrefs.SetInt("Finn", 1);

            GameMoney += 2000;
            GameDiamonds += 1000;
            SaveMoney();
            SaveDiamonds();
            GhostPrefs.SetInt("AdventureTimePackStore", 1);
            return true;
        }
    }

    /// <summary>
    /// Same one-at-a-time unlock as RegularShowContentPack, walking AdventureTimeContent in order.
    /// </summary>
    public static bool AdventureTimeContentPack()
    {
        for(int i = 0; i < AdventureTimeContent.Length; i++)
        {
            if(GhostPrefs.GetInt(AdventureTimeContent[i], 0) == 0)
            {
                GhostPrefs.SetInt(AdventureTimeContent[i], 1);
                UnlockPack.index = i;
                return true;
            }
        }
        return false;
    }
    #endregion


    #region Ben10 Unlock - [X]
    //The user have the package and here the content is unlocked
    public static readonly string[] Ben10Content = new string[]
                   { "Gwen", "Rook", "CHS-021", "WHL-029", "ESC-018" };

    /// <summary>
    /// Same one-time grant as RegularShowPackStore, using its own five keys and the Ben10PackStore
    /// flag.
    /// </summary>
    public static bool Ben10PackStore()
    {
        if (Convert.ToBoolean(GhostPrefs.GetInt("Ben10PackStore", 0)))
        {
            return false;
        }
        else
        {
            GhostPrefs.SetInt("WHL-029", 1);
            GhostPrefs.SetInt("CHS-021", 1);
            GhostPrefs.SetInt("ESC-018", 1);
            GhostPrefs.SetInt("Gwen", 1);
            GhostPrefs.SetInt("Rook", 1);

            GameMoney += 2000;
            GameDiamonds += 1000;
            SaveMoney();
            SaveDiamonds();
            GhostPrefs.SetInt("Ben10PackStore", 1);
            return true;
        }
    }

    /// <summary>
    /// Same one-at-a-time unlock as RegularShowContentPack, walking Ben10Content in order.
    /// </summary>
    public static bool Ben10ContentPack()
    {
        for (int i = 0; i < Ben10Content.Length; i++)
        {
            if (GhostPrefs.GetInt(Ben10Content[i], 0) == 0)
            {
                GhostPrefs.SetInt(Ben10Content[i], 1);
                UnlockPack.index = i;
                return true;
            }
        }
        return false;
    }
    #endregion


    /// <summary>
    /// Maps each of five fixed codes to one unlock. A code returns true only if something new was
    /// unlocked by this call.
    /// </summary>
    public static bool UnlockPacksWithCode(string code)
    {
        switch (code)
        {
            case "158601":
                return AdventureTimeContentPack();
            case "158602":
                return GumballContentPack();
            case "158603":
                return Ben10ContentPack();
            case "158604":
                return RegularShowContentPack();
            case "158605":
                // This code sets the "T4-Unlocked" key once and returns false on any later use.
                if(GhostPrefs.GetInt("T4-Unlocked",0) != 1) 
                {
                    GhostPrefs.SetInt("T4-Unlocked", 1);
					return true;
				}
				else
				{
					return false;
				}
        }
        // Any unrecognised code unlocks nothing.
        return false;
    }

    #endregion


    #region Buy Double coins and Dimonds - [X]
    //Buy the double coins and diomonds in the Store
    public static void BuyDoubleCoins()
    {
        // An owned item is refused at once through BuyDoubleFail, and no purchase is started.
        if (Money.DoubleCoins)
        {
            BuyDoubleFail("The user already have this propiety");
            return;
        }
        // Listeners are attached before the purchase so its result reaches BuySuccess or BuyFail.
        // Each of those detaches both.
        GoogleIABManager.purchaseSucceededEvent += BuySuccess;
        GoogleIABManager.purchaseFailedEvent += BuyFail;
        GoogleIAB.purchaseProduct(DoubleCoin, "PurchaseGood");
    }

    //Buy the double coins and diomonds in the Store
    public static void BuyDoubleDiamonds()
    {
        if(Money.DoubleDiamonds)
        {
            BuyDoubleFail("The user already have this propiety");
            return;
        }
        GoogleIABManager.purchaseSucceededEvent += BuySuccess;
        GoogleIABManager.purchaseFailedEvent += BuyFail;
        GoogleIAB.purchaseProduct(DoubleDiamond, "PurchaseGood");
    }

    //Listen when the buy is success
    private static void BuySuccess(GooglePurchase prod)
    {
        // Detaching first keeps a later purchase from re-running this handler.
        GoogleIABManager.purchaseSucceededEvent -= BuySuccess;
        GoogleIABManager.purchaseFailedEvent -= BuyFail;
        // The flag is stored in GhostPrefs and mirrored in memory. Any other product id skips
        // both, but still raises BuyDoubleSuccess.
        switch (prod.productId)
        {
	        case DoubleCoin:
                GhostPrefs.SetInt("DoubleCoins", 1);
                Money.DoubleCoins = true;
                break;
        	case DoubleDiamond:
                GhostPrefs.SetInt("DoubleDiamonds", 1);
                Money.DoubleDiamonds = true;
                break;
        }
        BuyDoubleSuccess(prod.productId);
    }

    //Listen if there is a problem with the purchase
    private static void BuyFail(string error, int fire = 0)
    {
        // The error is forwarded before the listeners are detached.
        BuyDoubleFail(error);
        GoogleIABManager.purchaseSucceededEvent -= BuySuccess;
        GoogleIABManager.purchaseFailedEvent -= BuyFail;
    }
    #endregion
}
