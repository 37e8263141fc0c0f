/*
 * Drives the multiplayer menu, where four list panels and an add-friend form show one at a time:
 * each Show method hides the others before enabling its own. The friend lists come from
 * services.user.Data.Friends, split by their Approved and Applicator flags, and the table list
 * comes from services.openTabels. Rows are clones of a hidden template that sits alone under its
 * parent, which is how a list tells that it has not been built yet. Friend actions hand their work
 * to coroutines started on the services component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Multiplyer_UI : MonoBehaviour
{
	public ServiceManagerMulti services;
	public Sprite[] friendsIcon;
	public InputField friendRequestField;
	public GameObject friendList;
	public GameObject friendRowTmp;
	public GameObject frienRequestList;
	public GameObject frienRequestRowTmp;
	public GameObject sentFrienRequestList;
	public GameObject sentFriendRequestRowTmp;
	public GameObject addFriendForm;
	public GameObject openTablesList;
	public GameObject rankedMatchWaitingScreen;
	public GameObject rankedMatchReadyScreen;
	public GameObject playerDetailsField;
	public GameObject opponentDetailsField;
	public GameObject openedTableRow;

	public void ShowFriendList ()
	{
		// A childCount of 1 means only the template is present, so rows are built on the first
		// call only and later calls just switch panels over the rows already made. A null Friends
		// list skips building but still shows the panel.
		if ((services.user.Data.Friends != null) && (friendRowTmp.transform.parent.childCount == 1)) {
			for (int i=0; i<services.user.Data.Friends.Count; i++) {
				if (services.user.Data.Friends [i].Approved == true) {
					GameObject row = Instantiate (friendRowTmp);
					// SetParent keeps world scale by default, so the clone's local scale is then
					// reset to one to match the template.
					row.transform.SetParent (friendRowTmp.transform.parent);
					row.transform.localScale = Vector3.one;
					row.SetActive (true);
					// Icon indexes friendsIcon directly, so it must be below the array length or
					// the lookup throws.
					row.transform.GetChild (0).GetComponent<Image> ().sprite = friendsIcon [services.user.Data.Friends [i].Icon];
					row.GetComponentInChildren<Text> ().text = services.user.Data.Friends [i].Name;
				}
			}
		}
		frienRequestList.SetActive (false);
		sentFrienRequestList.SetActive (false);
		addFriendForm.SetActive (false);
		openTablesList.SetActive (false);
		friendList.SetActive (true);
    }
	public void ShowFriendRequestList ()
	{
		if ((services.user.Data.Friends != null) && (frienRequestRowTmp.transform.parent.childCount == 1)) {
			for (int i=0; i<services.user.Data.Friends.Count; i++) {
				// Unapproved records with Applicator false land here and those with Applicator
				// true land in the sent list, so every unapproved record shows in exactly one of
				// the two.
				if ((services.user.Data.Friends [i].Applicator == false) && (services.user.Data.Friends [i].Approved == false)) {
					GameObject row = Instantiate (frienRequestRowTmp);
					row.transform.SetParent (frienRequestRowTmp.transform.parent);
					row.transform.localScale = Vector3.one;
					row.SetActive (true);
					row.transform.GetChild (0).GetComponent<Image> ().sprite = friendsIcon [services.user.Data.Friends [i].Icon];
					row.GetComponentInChildren<Text> ().text = services.user.Data.Friends [i].Name;
				}
			}
		}
		sentFrienRequestList.SetActive (false);
		friendList.SetActive (false);
		addFriendForm.SetActive (false);
		openTablesList.SetActive (false);
		frienRequestList.SetActive (true);
    }
	public void ShowSentFriendRequestList ()
	{
		if ((services.user.Data.Friends != null) && (sentFriendRequestRowTmp.transform.parent.childCount == 1)) {
			for (int i=0; i<services.user.Data.Friends.Count; i++) {
				if ((services.user.Data.Friends [i].Applicator == true) && (services.user.Data.Friends [i].Approved == false)) {
					GameObject row = Instantiate (sentFriendRequestRowTmp);
					row.transform.SetParent (sentFriendRequestRowTmp.transform.parent);
					row.transform.localScale = Vector3.one;
					row.SetActive (true);
					row.transform.GetChild (0).GetComponent<Image> ().sprite = friendsIcon [services.user.Data.Friends [i].Icon];
					row.GetComponentInChildren<Text> ().text = services.user.Data.Friends [i].Name;
				}
			}
		}
		frienRequestList.SetActive (false);
		friendList.SetActive (false);
		addFriendForm.SetActive (false);
		openTablesList.SetActive (false);
		sentFrienRequestList.SetActive (true);
    }
	public void ShowAddFriendForm ()
	{
		frienRequestList.SetActive (false);
		friendList.SetActive (false);
		sentFrienRequestList.SetActive (false);
		openTablesList.SetActive (false);
		addFriendForm.SetActive (true);
    }
	public void SendFriendRequest ()
	{
		// The coroutine runs on the services component, so it keeps going even if this UI object
		// is disabled.
		services.StartCoroutine (services._SendFriendRequest (friendRequestField.text));
    }
	/// <summary>
	/// The name comes from the Text passed in, so the button must hand over its row's label. True
	/// accepts, and DenyFriendRequest sends false.
	/// </summary>
	public void AcceptFriendRequest (Text _friendName)
	{
		services.StartCoroutine (services._SendFriendResponse (_friendName.text, true));
	}
	public void DenyFriendRequest (Text _friendName)
	{
		services.StartCoroutine (services._SendFriendResponse (_friendName.text, false));
    }
	public void RankedMatchWaitingScreenState (bool status)
	{
		rankedMatchWaitingScreen.SetActive (status);
    }
	public void ShowRankedMatchReadyScreen (int playerIconIndex, string playerName, int opponentIconIndex, string opponentName)
	{
		rankedMatchReadyScreen.SetActive (true);
		playerDetailsField.transform.GetChild (0).GetComponent<Image> ().sprite = friendsIcon [playerIconIndex];
		playerDetailsField.GetComponentInChildren<Text> ().text = Fa.faConvert (playerName);
		opponentDetailsField.transform.GetChild(0).GetComponent<Image>().sprite = friendsIcon[opponentIconIndex];
		opponentDetailsField.GetComponentInChildren<Text> ().text = Fa.faConvert (opponentName);
    }
	public void ShowOpenTables ()
	{
		if ((services.openTabels.Count > 0) && (openedTableRow.transform.parent.childCount == 1)) {
			for (int i=0; i<services.openTabels.Count; i++) {
				GameObject row = Instantiate (openedTableRow);
				row.transform.SetParent (openedTableRow.transform.parent);
				row.transform.localScale = Vector3.one;
				row.SetActive (true);
				// Each row shows the opponent: if Gamer1 is the local user the row uses Gamer2,
				// otherwise Gamer1. For a local user A in a game A vs B, the row shows B's icon
				// and name.
				if (services.openTabels [i].Game.Gamer1.UserName == services.user.Data.UserName) {
					row.transform.GetChild (0).GetComponent<Image> ().sprite = friendsIcon [services.openTabels [i].Game.Gamer2.Icon];
					row.GetComponentInChildren<Text> ().text = services.openTabels [i].Game.Gamer2.UserName;
				} else {
					row.transform.GetChild (0).GetComponent<Image> ().sprite = friendsIcon [services.openTabels [i].Game.Gamer1.Icon];
					row.GetComponentInChildren<Text> ().text = services.openTabels [i].Game.Gamer1.UserName;
				}
				// The row keeps the list index and the table's Solution, so the index stays
				// meaningful only while openTabels keeps the same order.
				row.GetComponent<SetupMultiplyerLevel> ().tableIndex = i;
				row.GetComponent<SetupMultiplyerLevel> ().tableSolotion = services.openTabels [i].Table.TableData.JSONContent.Data.Solution;
			}
		}
		frienRequestList.SetActive (false);
		sentFrienRequestList.SetActive (false);
		addFriendForm.SetActive (false);
		friendList.SetActive (false);
		openTablesList.SetActive (true);
    }
}
