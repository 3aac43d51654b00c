/*
 * A generic state machine that maps each state value to optional begin, update and end callbacks.
 * ChangeState records the previous state, ends the current callbacks and begins the new state's.
 * Update runs the current state's update callback, and Clear drops all registrations.
 */
using System;
using System.Collections.Generic;

public class StateMachine< T >
{
	private class Executor
	{
		private readonly Action					mBeginCallback;
		private readonly Action					mUpdateCallback;
		private readonly Action					mEndCallback;

		public									Executor( Action begin, Action update, Action end )
		{
			this.mBeginCallback = begin;
			this.mUpdateCallback = update;
			this.mEndCallback = end;
		}
		public void								Begin()
		{
			if( this.mBeginCallback != null )
			{
				this.mBeginCallback();
			}
		}
		public void								Update()
		{
			if( this.mUpdateCallback != null )
			{
				this.mUpdateCallback();
			}
		}
		public void								End()
		{
			if( this.mEndCallback != null )
			{
				this.mEndCallback();
			}
		}
	}

	private Executor						mCurrentExecutor;
	private Dictionary< T, Executor >		mExecutors = new Dictionary< T, Executor >();

	public T                                PrevState { get; private set; }
	public T                                CurrentState { get; private set; }

	public void								Register( T state, Action begin = null, Action update = null, Action end = null )
	{
		// Registering a state twice keeps the first callbacks; the later call is ignored.
		if( !mExecutors.ContainsKey( state ) )
		{
			mExecutors.Add( state, new Executor( begin, update, end ) );
		}
	}

	public void								ChangeState( T state )
	{
		// Both properties are set before the old End runs, so an end callback already sees the new
		// CurrentState. Changing to the same state ends it and begins it again.
		this.PrevState = this.CurrentState;
		this.CurrentState = state;
		if( this.mCurrentExecutor != null )
		{
			this.mCurrentExecutor.End();
		}

		// A state that was never registered leaves no executor, so Update does nothing until a
		// registered state is entered.
		this.mCurrentExecutor = SystemUtility.GetValue( mExecutors, this.CurrentState, null );
		if( this.mCurrentExecutor != null )
		{
			this.mCurrentExecutor.Begin();
		}
	}

	public void								Clear()
	{
		// No end callback runs here.
		this.mExecutors.Clear();
		this.mCurrentExecutor = null;
		this.PrevState = default( T );
		this.CurrentState = default( T );
	}

	public void								Update()
	{
		if( this.mCurrentExecutor != null )
		{
			this.mCurrentExecutor.Update();
		}
	}
}
