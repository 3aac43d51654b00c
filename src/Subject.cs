/*
 * Keeps a lazily created list of observers. NotifyObservers calls ReceiveNotification on each
 * non-null one, in the order they were added.
 */
using System.Collections.Generic;

public abstract class Subject
{
	private List< IObserver >					mObservers;

	protected Subject()
	{
	}

	public void									AddObserver( IObserver observer )
	{
		if ( mObservers == null )
		{
			mObservers = new List< IObserver >();
		}
		
		// Duplicates are allowed, so an observer added twice is notified twice. Remove takes out
		// only the first copy.
		mObservers.Add( observer );
	}
	
	public void									RemoveObserver( IObserver observer )
	{
		if ( mObservers == null )
		{
			mObservers = new List< IObserver >();
		}
		
		mObservers.Remove( observer );
	}
	
	public void									NotifyObservers()
	{
		if ( mObservers == null )
		{
			mObservers = new List< IObserver >();
		}
		
		for ( int i = 0; i < mObservers.Count; i++)
		{
			if ( mObservers[ i ] == null )
			{
				continue;
			}
			
			mObservers[ i ].ReceiveNotification();
		}
	}
}
