/*
 * Whenever this object is enabled, hides each free-coin offer whose keyword appears in the string
 * saved under FCOS. After one second, it lets the ad button recheck its status once the ADV count
 * reaches zero.
 */
using UnityEngine;
using System.Collections;

public class CheckForFreeCoinOffer : MonoBehaviour {

	public GameObject telegramCoinSign;
	public GameObject emailBottun;
	public GameObject voteBottun;
	public GameObject advBottun;
	public GameObject telegramShareCoinSign;
	public GameObject InstagramCoinSign;
	public GameObject amirzaButton;

	void OnEnable () 
	{
		CheckStatuse();
	}

	public void CheckStatuse()
	{
		string claimedOffers = PlayerPrefs.GetString("FCOS", string.Empty);

		// Matching is by substring, so any separator works in the saved string.
		if (claimedOffers != string.Empty)
		{
			if (claimedOffers.Contains("Telegram"))
				telegramCoinSign.SetActive(false);
			if (claimedOffers.Contains("Vote"))
				voteBottun.SetActive(false);
			if (claimedOffers.Contains("Email"))
				emailBottun.SetActive(false);
			if (claimedOffers.Contains("Share"))
				telegramShareCoinSign.SetActive(false);
			if (claimedOffers.Contains("Instagram"))
				InstagramCoinSign.SetActive(false);
			if (claimedOffers.Contains("Amirza"))
				amirzaButton.SetActive(false);
		}

		StartCoroutine(unlockAdv());
	}

	IEnumerator unlockAdv()
	{
		yield return new WaitForSeconds(1);
		
		// ADV defaults to 3 when unset, so the check is skipped until the count is saved at 0 or
		// below.
		if (PlayerPrefs.GetInt("ADV", 3) <= 0)
		{
			advBottun.GetComponent<AdvertisementTimer>().CheckAdvertismentStatus();
		}
	}

}
