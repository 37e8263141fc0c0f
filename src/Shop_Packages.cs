/*
 * Maps package names to Soomla store purchases. When enabled, it shows discounted prices for the
 * first five packages, taken from GameAttribute's discount table.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class Shop_Packages : MonoBehaviour
{

    public GameObject[] discountBanner;
    public Text[] discount;
    public Text[] offPrice;
    public int[] price;

    #region key
    public void TryToBuyPackage(string packName)
    {
        if (packName == "PN_01")
        {
            StoreInventory.BuyItem(BelmeroStore.PACK01.ItemId);
        }

        else if (packName == "PN_02")
        {
            StoreInventory.BuyItem(BelmeroStore.PACK02.ItemId);
        }

        else if (packName == "PN_03")
        {
            StoreInventory.BuyItem(BelmeroStore.PACK03.ItemId);
        }

        else if (packName == "PN_04")
        {
            StoreInventory.BuyItem(BelmeroStore.PACK04.ItemId);
        }
        else if (packName == "PN_05")
        {
            StoreInventory.BuyItem(BelmeroStore.PACK05.ItemId);
        }

        else if (packName == "PN_06")
        {
            StoreInventory.BuyItem(BelmeroStore.PACK06.ItemId);
        }

        else if (packName == "PN_07")
        {
            // The name PN_07 buys the PACKTEST item.
            StoreInventory.BuyItem(BelmeroStore.PACKTEST.ItemId);
        }

        else
        {
            Debug.Log("The package You are trying to buy does not exist");
        }
    }
    #endregion

    void OnEnable()
    {
        // Indexes 0 to 4 are read, so discount, offPrice, discountBanner, price and
        // GameAttribute's discount each need at least five entries; a zero discount leaves that
        // banner as it was.
        for (int i = 0; i < 5; i++)
        {
            if (GameAttribute.refrence.discount[i] > 0)
            {
                int currentDiscount = GameAttribute.refrence.discount[i];


                discount[i].text = currentDiscount.ToString();

                // Integer math truncates: a price of 999 with a discount of 15 gives 999 -
                // 14985/100 = 999 - 149 = 850.
                offPrice[i].text = (price[i] - ((price[i] * currentDiscount) / 100)).ToString();

                discountBanner[i].SetActive(true);
            }
        }
    }
}
