/*
 * Eases a card toward a target local position each frame, and can also slide its world position
 * toward a scale target. When a move ends with the delete flag set, the finish delegate, if any,
 * takes over disposal instead of the object being destroyed.
 */
using UnityEngine;

public class SelectionCard : MonoBehaviour
{
	protected Vector3 mTargetPosition;
	protected bool mbDeleteOnMoveEnd;

	public bool mbMoving;

	protected Vector3 mScalePosition;
	public bool mbScaling;
	private Vector3 mpCenterNode;

	public delegate void OnMoveFinish(SelectionCard go);
	public OnMoveFinish onMoveFinish;

	private void Start()
	{
	}

	protected void Update()
	{
		if(mbMoving)
		{
			// Each frame closes 7 × deltaTime of the remaining gap: at deltaTime 0.02 that is 14%,
			// so a gap of 100 becomes 86. The card snaps to the target once a step drops to 0.5 or
			// would overshoot.
			Vector3 adjustment = (mTargetPosition - transform.localPosition) * Time.deltaTime * 7.0f;

			if(adjustment.magnitude > Vector3.Distance(mTargetPosition,transform.localPosition))
			{
				EndMove();
			}
			else if(adjustment.magnitude > 0.5f)
			{
				transform.localPosition += adjustment;
			}
			else
			{
				EndMove();
			}
		}

		if(mbScaling)
		{
			Vector3 adjustment = (mScalePosition - transform.position) * Time.deltaTime * 30.0f;

			Debug.Log("mScale Pos = " + mScalePosition);
			Debug.Log("transform pos = " + transform.position);

			// The scale slide only continues while the target lies left of the card; once that x
			// is reached or passed, it snaps and stops.
			if(mScalePosition.x < transform.position.x)
			{
				transform.position += adjustment;
			}
			else
			{
				transform.position = mScalePosition;
				mbScaling = false;
			}
		}
	}

	public void StartMove(Vector3 targetPosition, bool deleteOnMoveEnd = false, OnMoveFinish moveDelegate = null)
	{
		mbMoving = true;
		mTargetPosition = targetPosition;
		mbDeleteOnMoveEnd = deleteOnMoveEnd;
		onMoveFinish = moveDelegate;
	}

	public void StartScale(Vector3 targetPosition)
	{
		mbScaling = true;
		mScalePosition = targetPosition;
	}

	protected void EndMove()
	{
		mbMoving = false;
		transform.localPosition = mTargetPosition;

		if(mbDeleteOnMoveEnd)
		{
			if(onMoveFinish != null)
			{
				onMoveFinish(this);
			}
			else
			{
				Destroy(gameObject);
			}

		}
	}

	/// <summary>
	/// An empty hook, separate from the Object.Destroy called in EndMove.
	/// </summary>
	public virtual void Destroy()
	{
	}


	public virtual void Reset()
	{
		mbDeleteOnMoveEnd = false;
		mbMoving = false;
		mbScaling = false;
		onMoveFinish = null;
	}
}
