/*
 * Runs the first tutorial, which starts only while GameAttribute.refrence.tutorialStatus is 0. A
 * delayed coroutine shows the overlay, the dialog and a talking guide animation. Each press of the
 * next button calls NextStep, which advances a counter; the second press swaps the guide for an
 * animation parented to the canvas and starts watching input. Update hides that animation while
 * the player presses, plays the closing sequence once WordController reports the word solved, and,
 * once levelStatus is 0, clears the tutorial and stores status 1.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_01 : MonoBehaviour 
{
   //Tuts Animation references
	public GameObject tutorialAnimation_01;
	public GameObject tutorialAnimation_02;
	public GameObject tutorialAnimation_03;
	public Vector3 hakimPosition;
	
	public GameObject blackBox;
	public GameObject dialogBox;
	public GameObject finished_Button;

    public TextMesh Dialog;
	public GameObject nextButton;

	public GameObject settingWindow;

	public Transform canvasTransform;
	private GameObject currentAnimation;
	private Animator anim;
	/// <summary>
	/// Counts NextStep calls. Update's check for 2 holds only after the second call, which is the
	/// one that turns on lookForFinger.
	/// </summary>
	private int countre;
	private bool lookForFinger;
	/// <summary>
	/// Set by FinishAnim. Update tears the tutorial down once this is true and levelStatus is 0.
	/// </summary>
	private bool isFinished;

  //Exicuting Methods

	public void StartTutorial()
	{
		if (GameAttribute.refrence.tutorialStatus == 0)
		{
			StartCoroutine ("CreateTutAnimation");
			GUI_Manager.refrence.overSetting.SetActive (true);

		}
	}

	public IEnumerator CreateTutAnimation()
	{
		
		yield return new WaitForSeconds (1.25f);
		blackBox.SetActive (true);
		dialogBox.SetActive (true);
		nextButton.SetActive (true);
		settingWindow.SetActive (false);
		// The guide animation is kept in currentAnimation so the next step can destroy it.
		currentAnimation = Instantiate (tutorialAnimation_01, hakimPosition, Quaternion.identity);
		anim = currentAnimation.GetComponent<Animator> ();
		anim.SetBool("Talk",true);
        Dialog.text = Fa.faConvert("به نام خداوند جان آفرین \nحکیم سخن در زبان آفرین \nدرود عزیزان \nبه دنیای شیرین باقلوا خوش آمدید \n من حکیم کلمات هستم \n\n\n\n");
        StartCoroutine ("ChangeAnimationState");
	}
	
    /// <summary>
    /// Call 0 sets the second dialog text and replays the talk animation. Call 1 destroys the
    /// guide, hides the overlay and the dialog, creates the second animation, and enables
    /// lookForFinger. Later calls only increase countre.
    /// </summary>
    public void NextStep()
    {
        if (countre == 0)
        {
            anim.SetBool("Talk", true);
            Dialog.text = Fa.faConvert("در اینجا هستم تا دستور و قواعد \nاین بازی را به شما بیآموزم \nهدف ما در این بازی پیدا کردن \nکلمه ی مورد نظر در معماست \nاکنون با کشیدن دست خود بر روی \n حروف، کلمه بهم ریخته را پیدا کنید \n\n\n\n");
            StartCoroutine("ChangeAnimationState");
        }

        if (countre == 1)
        {
            Destroy(currentAnimation);
            blackBox.SetActive(false);
            dialogBox.SetActive(false);
            settingWindow.SetActive(true);
            currentAnimation = Instantiate(tutorialAnimation_02, tutorialAnimation_02.transform.position, Quaternion.identity);
            currentAnimation.transform.SetParent(canvasTransform);
            // The position is zeroed in world space and then again in local space, which leaves
            // the animation at the canvas origin.
            currentAnimation.transform.position = Vector3.zero;
            currentAnimation.transform.localPosition = Vector3.zero;
            nextButton.SetActive(false);
            lookForFinger = true;
        }
        countre++;
    }

	/// <summary>
	/// Lets the talk animation run for one second and then returns it to idle. anim is checked
	/// first because the guide may be destroyed in the meantime.
	/// </summary>
	private IEnumerator ChangeAnimationState()
	{
		yield return new WaitForSeconds (1.0f);
		if (anim) 
		{
			anim.SetBool("Talk",false);
		}
	}

	/// <summary>
	/// Destroys the current animation immediately. After 3.75 seconds it spawns the closing
	/// animation, hides the setting window and shows the finish button.
	/// </summary>
	private IEnumerator FinishAnim()
	{
		blackBox.SetActive (true);
		Destroy (currentAnimation);
		isFinished = true;

		yield return new WaitForSeconds (3.75f);
		currentAnimation = Instantiate (tutorialAnimation_03, tutorialAnimation_03.transform.position, Quaternion.identity);
		settingWindow.SetActive (false);
		finished_Button.SetActive (true);
		
	}

	public void DestroyTutAnimation()
	{
		
	}

	void Update()
	{
		if (lookForFinger) 
		{
			if (countre == 2 && PressedOrNo.refrence.pressed) 
			{
				currentAnimation.SetActive(false);
			}

			else
			{
				currentAnimation.SetActive(true);
			}

			if (WordController.refrence.solved) 
			{

				StartCoroutine("FinishAnim");
                // Clearing the flag in the same frame makes FinishAnim start only once.
                lookForFinger = false;
			}
		}

		// Resetting isFinished makes this teardown run once. Setting tutorialStatus to 1 is the
		// condition Tutorial_02 checks before it starts.
		if (isFinished && GameAttribute.refrence.levelStatus == 0) 
		 {
			Destroy (currentAnimation);
			isFinished = false;
			finished_Button.SetActive (false);
			settingWindow.SetActive(true);
			blackBox.SetActive(false);

			PlayerPrefs.SetInt ("Ts",1);
			PlayerPrefs.Save ();
			GameAttribute.refrence.tutorialStatus = 1;

            GUI_Manager.refrence.overSetting.SetActive(false);
		}
	}
}
