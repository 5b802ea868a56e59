/*
 * Tutorial finger that either taps once at one point or drags in a loop from one point to another
 * until hidden. Each drag pass starts at the source, plays touchDown, tweens to the destination
 * after a half-second delay, plays touchUp and waits half a second of real time. Both waits use
 * unscaled time, so the gesture keeps moving while the game's time scale is 0.
 */
using UnityEngine;
using System.Collections;

public class Finger :MonoBehaviour
{
	[SerializeField] Animator animator;
	[SerializeField] Transform cachedTransform;
		
	Vector3 fingerSrc;
	Vector3 fingerDst;
	float moveTime;
	bool fingerLoop;

	bool isTweenCompleted;

	public void ShowGesture(Vector2 pos)
	{
		cachedTransform.position = new Vector3(pos.x, pos.y, cachedTransform.position.z);		
		animator.SetTrigger("show1");
	}
	
	public void ShowGesture(Vector2 src, Vector2 dst, float moveTime)
	{
		fingerSrc = new Vector3(src.x, src.y, cachedTransform.position.z);
		fingerDst = new Vector3(dst.x, dst.y, fingerSrc.z);
		this.moveTime = moveTime;
		
		animator.SetTrigger("show2");

		fingerLoop = true;
		StartCoroutine(Move());
	}

	public void HideGesture()
	{
		animator.SetTrigger("hide");
		fingerLoop = false;		
	}

	IEnumerator Move()
	{
		// fingerLoop is checked only here, so HideGesture lets the current pass finish.
		while(fingerLoop)
		{
			cachedTransform.position = fingerSrc;
			animator.SetTrigger("touchDown");			
			
			isTweenCompleted = false;
			LeanTween.move(gameObject, fingerDst, moveTime).setEase(LeanTweenType.easeInOutSine).setUseEstimatedTime(true).setDelay(0.5f).setOnComplete(OnTweenCompleted);
			while (!isTweenCompleted)
				yield return null;
			
			animator.SetTrigger("touchUp");			
			yield return StartCoroutine(WaitForRealSeconds(0.5f));
		}
	}

	void OnTweenCompleted()
	{
		isTweenCompleted = true;
	}

	IEnumerator WaitForRealSeconds(float time)
	{
		float finishTime = Time.unscaledTime + time;
		while (Time.unscaledTime < finishTime)
			yield return null;
	}
}
