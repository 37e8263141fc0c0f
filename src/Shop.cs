/*
 * Opens and closes the shop window together with its overSetting overlay. The Soomla in-app
 * billing service is started in the background while the shop is open and stopped when it closes.
 */
using UnityEngine;
using Soomla.Store;

public class Shop : MonoBehaviour
{

    public GameObject ShopWindow;

    public GameObject overSetting;

	public void ShowShopWindow () {
        SoomlaStore.StartIabServiceInBg();
        
        ShopWindow.SetActive(true);
        overSetting.SetActive(true);
        // The settings menu is hidden only in scenes where a GUI_Manager exists.
        if (GUI_Manager.refrence != null)
        {
            GUI_Manager.refrence.HideSettingMenu();
        }
	}

    public void DoNotShowShopWindow()
    {
        SoomlaStore.StopIabServiceInBg();
        
        ShopWindow.SetActive(false);
        overSetting.SetActive(false);
    }
}
