/*
 * Keeps a single persistent Soomla store listener that initializes the store with StoreAssets and
 * turns store events into PlayerPrefs changes. Start subscribes the three handlers before calling
 * SoomlaStore.Initialize, so the initialization event is caught. After initialization, owned packs
 * are restored once; each completed purchase adds gems, marks the pack as owned and disables ads;
 * and any change to a good's balance also sets "noAds". The purchase handler reaches the shop and
 * interface objects by looking them up in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using Soomla;

namespace Soomla
{
public class StoreController : MonoBehaviour {


    public GameObject shop;

	// Use this for initialization
	
    static StoreController instance = null;
    /// <summary>
    /// The first instance survives scene loads. A later copy removes only this component and leaves
    /// its GameObject in place.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this);
        }
    }
	
    void Start()
    {
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged; 
        SoomlaStore.Initialize(new StoreAssets());
        SoomlaStore.StartIabServiceInBg();

    }

    public void onSoomlaStoreInitialized()
    {
        // Credits each pack with a balance of at least 1 and marks it as owned, then sets
        // "getPurchases" so later initializations skip this step. With fresh PlayerPrefs, owning
        // the 400 and 3000 packs adds 3400 gems.
        if (PlayerPrefs.GetInt("getPurchases") == 0)
        {
            if(StoreInventory.GetItemBalance("gems_400")>=1)
            {
                PlayerPrefs.SetInt("gems",PlayerPrefs.GetInt("gems") +400);
                PlayerPrefs.SetInt("gems0",1);
                PlayerPrefs.SetInt("noAds", 1);
            }
            if (StoreInventory.GetItemBalance("gems_1000") >=1)
            {
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 1000);
                PlayerPrefs.SetInt("gems1", 1);
                PlayerPrefs.SetInt("noAds", 1);
            }
            if(StoreInventory.GetItemBalance("gems_3000")>=1)
            {
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 3000);
                PlayerPrefs.SetInt("gems2", 1);
                PlayerPrefs.SetInt("noAds", 1);
            }
            if(StoreInventory.GetItemBalance("gems_5000")>=1)
            {
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 5000);
                PlayerPrefs.SetInt("gems3", 1);
                PlayerPrefs.SetInt("noAds", 1);
            }
            PlayerPrefs.SetInt("getPurchases",1);
        }
    }
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // Each pack adds its gem count and sets its "gems"+index flag, using the same indices
        // ShopController.CheckGems reads. The shop lookup expects a "menus" object with a "shop"
        // child.
        switch(pvi.ItemId)
        {
            case "gems_400":
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 400);
                PlayerPrefs.SetInt("gems0",1);
            GameObject.Find("menus").transform.FindChild("shop").GetComponent<ShopController>().CheckGems();
            break;
            case "gems_1000":
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 1000);
                PlayerPrefs.SetInt("gems1",1);
            GameObject.Find("menus").transform.FindChild("shop").GetComponent<ShopController>().CheckGems();
            break;
            case "gems_3000":
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 3000);
                PlayerPrefs.SetInt("gems2",1);
                GameObject.Find("menus").transform.FindChild("shop").GetComponent<ShopController>().CheckGems();
                break;
            case "gems_5000":
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") + 5000);
                PlayerPrefs.SetInt("gems3",1);
                GameObject.Find("menus").transform.FindChild("shop").GetComponent<ShopController>().CheckGems();
            break;
        }
        // Runs after every purchase, including item ids not listed in the switch. It also clears
        // the request flags on the AdDisplay attached to this same GameObject.
        PlayerPrefs.SetInt("noAds",1);
        GetComponent<AdDisplay>().banRequested = false;
        GetComponent<AdDisplay>().intRequested = false;
        Camera.main.GetComponent<InterfaceController>().UpdateGems();
    }
    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        PlayerPrefs.SetInt("noAds", 1);
    }
}
}
