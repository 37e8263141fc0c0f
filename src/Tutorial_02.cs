/*
 * Runs the second tutorial, which shows the three hint buttons. It starts only when tutorialStatus
 * is 1 and the level saved under PlayerPrefs key NL, default 1, is 5. Each NextStep call acts on
 * countre from 0 to 9. The steps alternate between guide dialog and demonstrations that hide the
 * dialog, place a pointing finger at one of four positions and reveal a hint button. Before each
 * hint is demonstrated, 120, 300 or 400 coins are added. The last step sets tutorialStatus to 2
 * and saves, and along the way the overlay's Image fillAmount is switched between 0 and 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tutorial_02 : MonoBehaviour {
	//Tuts Animation references
	public GameObject finger_Animation;

	/// <summary>
	/// Positions 01, 02 and 04 use the Down animation at the steps that reveal hint_01, hint_02 and
	/// hint_03. Position 03 uses Up and points at the close button for hint_02.
	/// </summary>
	public Vector3 finger_01_pos;
	public Vector3 finger_02_pos;
	public Vector3 finger_03_pos;
	public Vector3 finger_04_pos;

	public GameObject hakim_Animation;
	public Vector3 hakimPosition;

	public GameObject dialogBox;
	public GameObject blackBox;

	public TextMesh Dialog;
	public GameObject nextButton;
	public GameObject settingWindow;

	public GameObject hint_01;
	public GameObject hint_02;
    public GameObject hint_03;

	/// <summary>
	/// Shown at step 5 and hidden again at step 6.
	/// </summary>
	public GameObject close_Hint_02_Button;

	private GameObject currentAnimation;
	private Animator anim;
	/// <summary>
	/// Each NextStep call runs the branch for the current value and then increases it.
	/// </summary>
	private int countre;

	public void StartTutorial() {
		
		int lv = PlayerPrefs.GetInt ("NL",1);
		if (GameAttribute.refrence.tutorialStatus == 1 && lv == 5) {
			StartCoroutine ("CreateTutAnimation");
		}
	}

	public IEnumerator CreateTutAnimation()
	{
		
		yield return new WaitForSeconds (1.25f);
		blackBox.SetActive (true);
		dialogBox.SetActive (true);
		settingWindow.SetActive (false);
		nextButton.SetActive (true);
		currentAnimation = Instantiate (hakim_Animation, hakimPosition, Quaternion.identity);
		anim = currentAnimation.GetComponent<Animator> ();
		anim.SetBool("Talk",true);
        Dialog.text = Fa.faConvert("اگر در این بازی نیازمند یاری بودی \nمیتوانی از دکمه های پایین صفحه \nاستفاده کنی \n\n\n\n\n\n");
		StartCoroutine ("ChangeAnimationState");
	}
	
	private IEnumerator ChangeAnimationState()
	{
		yield return new WaitForSeconds (1.0f);
		if (anim) 
		{
			anim.SetBool("Talk",false);
		}
	}

	/// <summary>
	/// Recreates the guide after a pause and restores the overlay fill to 1, so the dialog and next
	/// button come back only when the guide does. anim is updated to the new guide so later Talk
	/// calls reach it.
	/// </summary>
	private IEnumerator DelaySpawn(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		currentAnimation = Instantiate (hakim_Animation, hakimPosition, Quaternion.identity);
		anim = currentAnimation.GetComponent<Animator> ();
		blackBox.GetComponentInChildren<Image> ().fillAmount = 1;
		dialogBox.SetActive (true);
		nextButton.SetActive (true);
	}

	/// <summary>
	/// The steps are separate if blocks, but countre changes only at the end, so each call runs at
	/// most one branch. Values of 10 and above run nothing and only increase the counter.
	/// </summary>
	public void NextStep()
	{

		if (countre == 0) 
		{
			anim.SetBool("Talk",true);
            Dialog.text = Fa.faConvert("دکمه ی راهنمای حرف، هر بار \n یک  حرف از یک کلمه را \n به شما نمایش خواهد داد \n\nاکنون برای نمونه از آن استفاده کن \n\n\n\n");
			StartCoroutine ("ChangeAnimationState");
		}
		
		if (countre == 1) 
		{
			Destroy(currentAnimation);
			currentAnimation = Instantiate (finger_Animation, finger_01_pos, Quaternion.identity);
			currentAnimation.GetComponent<Animator>().CrossFade("Down",0);
			dialogBox.SetActive (false);
			nextButton.SetActive (false);
			hint_01.SetActive (true);

            // Adds 120 coins before the player tries the letter hint.
            GameAttribute.refrence.IncreaseCoins("120");
		}
		
		if (countre == 2) 
		{
			Destroy(currentAnimation);
			// The string overload passes 1.5 as delayTime. The text set next is already in place
			// when DelaySpawn shows the dialog again.
			StartCoroutine("DelaySpawn",1.5f);
            Dialog.text = Fa.faConvert("دکمه ی اشاره، شما را برای پیدا \nکردن کلمه به صورت غیر مستقیم \nراهنمایی خواهد کرد. \n\n\n\n\n\n");
			blackBox.SetActive (true);
			blackBox.GetComponentInChildren<Image> ().fillAmount = 0;
			hint_01.SetActive (false);
		}
		
		if (countre == 3) 
		{
			// anim here is the guide that DelaySpawn created during step 2.
			anim.SetBool("Talk",true);
            Dialog.text = Fa.faConvert("اکنون برای نمونه از آن استفاده کن \n\n\n\n\n\n\n");
			StartCoroutine ("ChangeAnimationState");
		}
		
		if (countre == 4) 
		{
			Destroy(currentAnimation);
			currentAnimation = Instantiate (finger_Animation, finger_02_pos, Quaternion.identity);
			currentAnimation.GetComponent<Animator>().CrossFade("Down",0);
			dialogBox.SetActive (false);
			nextButton.SetActive (false);
			hint_01.SetActive (false);
			hint_02.SetActive (true);

			GameAttribute.refrence.IncreaseCoins("300");
		}
		
		if (countre == 5) 
		{
			Destroy(currentAnimation);
			blackBox.SetActive (true);
			blackBox.GetComponentInChildren<Image> ().fillAmount = 0;
			// Switches to the Up finger, placed on the close button for hint_02, while the overlay
			// fill is 0.
			currentAnimation = Instantiate (finger_Animation, finger_03_pos, Quaternion.identity);
			currentAnimation.GetComponent<Animator>().CrossFade("Up",0);
			hint_02.SetActive (false);
			close_Hint_02_Button.SetActive (true);
		}
		
		if (countre == 6) 
		{
			Destroy(currentAnimation);
			close_Hint_02_Button.SetActive (false);
			blackBox.SetActive (true);
			blackBox.GetComponentInChildren<Image> ().fillAmount = 1;
			// The fill is set to 1 here, and DelaySpawn sets it to 1 again half a second later
			// when it brings back the guide.
			StartCoroutine("DelaySpawn",0.5f);
            Dialog.text = Fa.faConvert("دکمه ی کلمه، برای نمایش کامل \nیک کلمه بکار میرود. \nاگر با استفاده از راهنمایی حرف \nو اشاره به نتیجه نرسیدی از این \nگزینه استفاده کن تا کلمه ی درست \n برای شما نمایش داده شود. \n\n\n");
		}
		
		if (countre == 7) 
		{
			anim.SetBool("Talk",true);
            Dialog.text = Fa.faConvert("اکنون برای نمونه از آن استفاده کن \nو پس از دیدن جواب این معما \nآن را حل کن \n\n\n\n\n");
			StartCoroutine ("ChangeAnimationState");
		}
		
		if (countre == 8) 
		{
			Destroy(currentAnimation);
			currentAnimation = Instantiate (finger_Animation, finger_04_pos, Quaternion.identity);
			currentAnimation.GetComponent<Animator>().CrossFade("Down",0);
			dialogBox.SetActive (false);
			nextButton.SetActive (false);
			hint_03.SetActive (true);
            GameAttribute.refrence.IncreaseCoins("400");
		}

		// Hides the overlay, the dialog and the last hint, then saves status 2 so StartTutorial's
		// status check no longer passes.
		if (countre == 9) 
		{
			Destroy(currentAnimation);
			blackBox.SetActive(false);
			dialogBox.SetActive(false);
			hint_03.SetActive(false);
            GameAttribute.refrence.tutorialStatus = 2;
            GameAttribute.refrence.SaveGameAttribute();
			settingWindow.SetActive(true);
		}

		countre++;
	}
}
