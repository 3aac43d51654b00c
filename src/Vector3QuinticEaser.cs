/*
 * Moves a Vector3 from a start value to a target along a fifth-power curve over a set time. Update
 * adds the frame time. EaseIn and EaseOut read the value for the elapsed time and return the
 * target exactly once the time is up.
 */
using UnityEngine;

public class Vector3QuinticEaser
{
    private Vector3 mStartValue;
    private Vector3 mTargetValue;
	private float mTransitionTime;
	private float mElapsedTime;
	
    //-----------------------------------------------.
	
	public void Setup( Vector3 start_value, Vector3 target_value, float transition_time )
	{
        this.mStartValue = start_value;
        this.mTargetValue = target_value;
        this.mTransitionTime = transition_time;
		this.mElapsedTime = 0.0f;
	}
	
	public void SetTargetValue( Vector3 target_value )
	{
		// Time isn't reset, so the curve goes on from its current fraction toward the new target
		// and may jump.
		this.mTargetValue = target_value;
    }

	public void Update()
	{
		this.mElapsedTime += Time.deltaTime;
	}
	
	public Vector3 EaseIn()
	{
		if( IsEnd() )
		{
			return this.mTargetValue;
		}

		// 一次関数 * c^t + a.
		float t = this.mElapsedTime / this.mTransitionTime;		// パーセント.
		// Example at half time: EaseIn covers 0.5^5 ≈ 3.1% of the distance, and EaseOut covers 1 -
		// 0.5^5 ≈ 96.9%.
		return ( this.mTargetValue - this.mStartValue ) * Mathf.Pow( t, 5f ) + this.mStartValue;
    }
    
    public Vector3 EaseOut()
    {
		if( IsEnd() )
		{
			return this.mTargetValue;
		}

		// 一次関数 * - ( (c^t + a) - 1 ).
		float t = this.mElapsedTime / this.mTransitionTime;		// パーセント.
		t = t - 1;
		return ( this.mTargetValue - this.mStartValue ) * ( Mathf.Pow( t, 5f ) + 1f ) + this.mStartValue;
    }
	
	public bool IsEnd()
	{
		// A transition time of 0 counts as ended at once, so the ease methods never divide by it.
		return ( this.mTransitionTime <= this.mElapsedTime );
	}
}
