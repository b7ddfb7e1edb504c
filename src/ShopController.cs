/*
 * Runs the shop screen. It shows which skins and gem packs are owned from PlayerPrefs flags,
 * spends the "gems" balance to buy skins, marks the active skin, and starts real-money gem
 * purchases through Soomla. Ownership is stored as value 1 under "skin"+index and "gems"+index.
 * Gems for a purchase are credited by the store's purchase event, which then calls CheckGems.
 */
using UnityEngine;
using Soomla.Store;
using Soomla;

public class ShopController : MonoBehaviour {

    public GameObject[] skins;
    public int[] prices;
    public GameObject[] gemsPacks;
    public GameObject buySomeGems;
    public GameObject thankYou;

	// Use this for initialization
	void Start () {
        CheckSkins();
        CheckGems();
        // Skin 0 is always owned, so it can be selected without buying it.
        PlayerPrefs.SetInt("skin0", 1);

        Camera.main.GetComponent<InterfaceController>().UpdateGems();
        // The default skin's check mark is cleared before the active one is shown. A missing
        // "activeSkin" key reads as 0, and then skin 0 is marked.
        skins[0].transform.FindChild("checkedIcon").gameObject.SetActive(false);
        skins[PlayerPrefs.GetInt("activeSkin")].transform.FindChild("checkedIcon").gameObject.SetActive(true);
    }

    public void CheckSkins()
    {
        for (int i = 0; i < skins.Length; i++)
        {
            // Owned items are switched to their unlocked look; nothing here locks a skin again.
            if (PlayerPrefs.GetInt("skin" + i) == 1)
            {
                skins[i].transform.FindChild("locked").gameObject.SetActive(false);
                skins[i].transform.FindChild("unlocked").gameObject.SetActive(true);
            }
        }
    }

    public void CheckGems()
    {
        for(int i = 0; i<gemsPacks.Length;i++)
        {
            if (PlayerPrefs.GetInt("gems" + i) == 1)
            {
                gemsPacks[i].transform.FindChild("locked").gameObject.SetActive(false);
                gemsPacks[i].transform.FindChild("unlocked").gameObject.SetActive(true);
                // Owning any pack replaces the buy prompt with the thank-you panel.
                buySomeGems.SetActive(false);
                thankYou.SetActive(true);
            }
        }
    }

    public void BuySkin(int id)
    {
        // An unowned skin is bought only when the balance covers its price: 500 gems and a price
        // of 300 leave 200 and make the skin active. With too few gems nothing happens. An owned
        // skin is simply made active.
        if(PlayerPrefs.GetInt("skin" + id)==0)
        {
            if(PlayerPrefs.GetInt("gems")>=prices[id])
            {
                skins[PlayerPrefs.GetInt("activeSkin")].transform.FindChild("checkedIcon").gameObject.SetActive(false);
                PlayerPrefs.SetInt("skin"+id, 1);
                PlayerPrefs.SetInt("activeSkin", id);
                PlayerPrefs.SetInt("gems", PlayerPrefs.GetInt("gems") - prices[id]);

                Camera.main.GetComponent<InterfaceController>().UpdateGems();
                skins[id].transform.FindChild("locked").gameObject.SetActive(false);
                skins[id].transform.FindChild("unlocked").gameObject.SetActive(true);

                skins[id].transform.FindChild("checkedIcon").gameObject.SetActive(true);

            }
        }else
        {
            skins[PlayerPrefs.GetInt("activeSkin")].transform.FindChild("checkedIcon").gameObject.SetActive(false);
            PlayerPrefs.SetInt("activeSkin", id);
            skins[id].transform.FindChild("checkedIcon").gameObject.SetActive(true);
        }
    }

    public void BuyGemsPack(int id)
    {
        // Ids 0 to 3 map to the four packs in StoreAssets; any other id does nothing.
        switch(id)
        {
            case 0:
                StoreInventory.BuyItem(StoreAssets.GEMS_400.ItemId);

            break;
            case 1:
                StoreInventory.BuyItem(StoreAssets.GEMS_1000.ItemId);

            break;
            case 2:
                StoreInventory.BuyItem(StoreAssets.GEMS_3000.ItemId);

            break;
            case 3:
                StoreInventory.BuyItem(StoreAssets.GEMS_5000.ItemId);

            break;

        }
    }
}
