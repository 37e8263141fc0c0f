/*
 * Eases this object toward a target transform for about one second after preparForAnim, then snaps
 * it there and plays the win effect.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour 
{
	public bool shouldPlayAnim = false;
	
	private Vector3 target;
	
	private Transform emptyPlace;
	
	float speedAnim = 4.9f;
	float timer = 1.0f;

	void Start () 
	{

	}

	public void preparForAnim(RectTransform _emptyPlace)
	{
		emptyPlace = _emptyPlace;
		shouldPlayAnim = true;
	}

	void Update () 
	{
		if (shouldPlayAnim)
		{
			if (timer > 0f)
			{
				target = emptyPlace.position - transform.position;
				// Each frame covers speedAnim times deltaTime of the remaining gap (about 8% at 60
				// fps), so the motion slows near the end.
				transform.Translate(target * Time.deltaTime * speedAnim);
				timer -= Time.deltaTime;
			}
			else
			{
				transform.position = emptyPlace.position;
				StartCoroutine(ParticleManager.refrence.PlayWinEffect(transform, 0f));
				shouldPlayAnim = false;
			}
		}
	}
}
