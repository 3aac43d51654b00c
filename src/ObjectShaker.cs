/*
 * Jitters a transform's local position around a captured origin for a limited time. Shake records
 * the origin and range and starts a WaitTimer whose callback is Stop. Update ticks that timer and,
 * while shaking, writes the origin plus a fresh random offset each frame. Stop puts the origin
 * back and pauses the timer.
 */
using UnityEngine;

public class ObjectShaker : MonoBehaviour
{
    private bool						mIsShaking;
    private Vector3						mOriginalPos;
    private Vector3						mRange;
    private readonly float					DEFAULT_RANGE = 0.05f;
    private readonly float					DEFAULT_TIME = 0.1f;
    private WaitTimer						mWaitTimer = new WaitTimer();

    //-----------------------------------------------.

    public void								Shake()
    {
        // With no arguments, every axis moves up to 0.05 either way, for 0.1 s.
        Shake( Vector3.one * DEFAULT_RANGE, DEFAULT_TIME );
    }

    public void								ShakeVertically( float height, float time )
    {
        Shake( Vector3.up * height, time );
    }

    public void								ShakeHorizontally( float width, float time )
    {
        Shake( Vector3.right * width, time );
    }

    public void								Shake( Vector3 range, float time )
    {
        // A second Shake while one is running keeps the origin captured by the first.
        if ( !mIsShaking ) mOriginalPos = transform.localPosition;

        mIsShaking = true;

        mRange = range;

        // Restarting the timer means a repeat call replaces the remaining time with the new
        // duration.
        mWaitTimer.Start( time, Stop );
    }

    //-----------------------------------------------.

    public void								Stop()
    {
        mIsShaking = false;

        transform.localPosition = mOriginalPos;

        mWaitTimer.Pause();
    }

    void Update()
    {
        // The timer is ticked before the shaking check. When it fires Stop, this frame keeps the
        // restored origin instead of writing a new offset.
        mWaitTimer.Update();

        if ( !mIsShaking ) return;

        var work = Vector3.zero;
        // An axis whose range is 0 or below gets no offset and stays at the origin value.
        if ( mRange.x > 0.0f ) work.x += Random.Range( -mRange.x, mRange.x );
        if ( mRange.y > 0.0f ) work.y += Random.Range( -mRange.y, mRange.y );
        if ( mRange.z > 0.0f ) work.z += Random.Range( -mRange.z, mRange.z );

        transform.localPosition = mOriginalPos + work;
    }
}
