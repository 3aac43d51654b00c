/*
 * Counts down frame time and calls a callback once the time runs out. Start arms it, and Pause and
 * Resume hold and continue the remaining time.
 */
using System;
using UnityEngine;

public class WaitTimer
{
	private float                           mTimer;
	private Action							mFinishedCallback;
	private bool							mIsPaused;

	public bool                             IsPaused
    {
        get { return this.mIsPaused; }
    }

	//-----------------------------------------------.

	public void								Update()
    {
		if( this.mIsPaused )
		{
			return;
		}

		if( this.mFinishedCallback != null )
		{
			this.mTimer -= Time.deltaTime;
			if( this.mTimer <= 0.0f )
			{
				// Pausing before the callback lets the callback call Start to arm it again. A
				// Resume after it fires makes it fire again on the next Update, because the time
				// is already used up.
				this.Pause();
				this.mFinishedCallback();
			}
		}
	}

	public void								Start( float time, Action finished_callback )
	{
		this.mIsPaused = false;

		this.mTimer = time;

		this.mFinishedCallback = finished_callback;
	}

	public void								Pause()
	{
		this.mIsPaused = true;
	}

	public void								Resume()
	{
		this.mIsPaused = false;
	}
}
