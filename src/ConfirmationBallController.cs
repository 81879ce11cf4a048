/*
 * Lets the player drag a ball sideways and flick it upward to throw it. A press stops the animator
 * and sets a height threshold. Dragging then moves the ball along X between -3 and 3 and rolls it,
 * until the pointer rises past that threshold; this sets the shared
 * Var_Manager.instance.ThrowStarted flag and records the start point. Release then calls
 * ThrowBall, which pushes SpawnMenuBall's current player along the drag vector and removes this
 * script. Touching "BallFloor" destroys the ball, and touching "BallObstacle" plays a sound.
 */
using System.Collections;
using UnityEngine;

public class ConfirmationBallController : MonoBehaviour
{
	GameObject Player;
	Vector3 touchStart, touchEnd;
	[HideInInspector]
	public float StartTime, DragTimeDiff, TempMousePosY, InitialMousePosY;
	Vector3 screenPoint;
	Vector3 offset;
	float TempX;
	float BallInitY;
	[HideInInspector]
	public bool isTimeSet;
	[HideInInspector]
	public bool touched;
	[SerializeField]
	private AnimationClip ballAnimationClip;

	private void Start()
	{
		// Clears the shared flag so that drags reposition the ball instead of throwing it.
		Var_Manager.instance.ThrowStarted = false;
		BallInitY = transform.position.y;
		StartCoroutine (WaitForStopBallStartAnimation());
	}

	void OnMouseUp()
	{
		if (Var_Manager.instance.ThrowStarted)
		{
			touchEnd = Input.mousePosition;
			ThrowBall();
		}
	}

	void OnMouseDown()
	{
		GetComponent<Animator> ().enabled = false;
		screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
			Input.mousePosition.y, screenPoint.z));
		touched = true;
		// The threshold sits 50 pixels above the press, so a press at y=300 starts a throw once
		// the pointer passes y=350.
		InitialMousePosY = Input.mousePosition.y + 50;
	}

	void OnMouseDrag()
	{
		if (!Var_Manager.instance.ThrowStarted)
		{
			Vector3 mousePosition = new Vector3(Input.mousePosition.x, transform.position.y, screenPoint.z);
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(mousePosition);
			curPosition.y = transform.position.y;
			transform.position = curPosition;
			if (transform.position.x < -3.0f)
			{
				transform.position = new Vector3(-3.0f, transform.position.y, transform.position.z);
			}
			if (transform.position.x > 3.0f)
			{
				transform.position = new Vector3(3.0f, transform.position.y, transform.position.z);
			}
			// The roll direction follows the change in X since the last drag frame, and the ball
			// does not rotate when X is unchanged.
			if (transform.position.x < TempX)
			{
				transform.Rotate(0, 0, 4f);
			}
			else if (transform.position.x > TempX)
			{
				transform.Rotate(0, 0, -4);
			}
			TempX = transform.position.x;
			if (Input.mousePosition.y > InitialMousePosY)
			{
				Var_Manager.instance.ThrowStarted = true;
				touched = true;
				touchStart = Input.mousePosition;
			}
		}
	}

	public void ThrowBall()
	{
		if (touched)
		{
			SoundManager.instance.Sounds[3].PlayOneShot (SoundManager.instance.BallThrowClip[Random.Range(0,SoundManager.instance.BallThrowClip.Length)]);
			touched = true;
			var direction = new Vector3();
			var newPos = new Vector3();
			touchStart.z = Camera.main.nearClipPlane - 0.2f;
			touchEnd.z = Camera.main.nearClipPlane - 0.08f;
			direction = Camera.main.ScreenToWorldPoint(touchStart);
			newPos = Camera.main.ScreenToWorldPoint(touchEnd);
			// The vector runs from the start point to the release point in world space, and its z
			// is forced to 0.1 so the forward push stays constant before the 600 impulse scale.
			var direct = newPos - direction;
			direct.z = 0.1f;
			SpawnMenuBall.instance.CurrentPlayer.GetComponent<Rigidbody>().useGravity = true;
			SpawnMenuBall.instance.CurrentPlayer.GetComponent<Rigidbody>().AddForce(direct * 600, ForceMode.Impulse);
			SpawnMenuBall.instance.Ins_ball();
			SpawnMenuBall.instance.StopInstruction ();
			Destroy (GetComponent<ConfirmationBallController> ());
		}
	}

	IEnumerator WaitForStopBallStartAnimation()
	{
		// Stops the intro animation after one clip length, unless a press has already disabled the
		// animator.
		yield return new WaitForSeconds (ballAnimationClip.length);
		gameObject.GetComponent<Animator> ().enabled = false;
	}

	void OnCollisionEnter(Collision target)
	{
		if (target.gameObject.name.Equals ("BallFloor")) {
			Destroy (gameObject);
		} 
		if (target.gameObject.name.Equals ("BallObstacle")) {
			SoundManager.instance.Sounds [2].Play ();
		}
      
	}
}
