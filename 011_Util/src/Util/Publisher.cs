using System;

namespace Ixbeza.IEC61131.RMI.Util
{
	/// <summary>
	/// This is a generic event publish/subscribe engine.  The primary purpose
	/// is to allow many subscribers (consumers) to subscribe to a Publisher<E>
	/// delegate without needing to maintain a class instance for each subscriber.
	/// It is possible to create Subscriber<E> instances to simplify management of
	/// many subscriptions, but this is an optional mechanism.  To subscribe to an
	/// event, the consumer must pass a subscriber delegate (Subscriber<E>.EventOccurred)
	/// to the Publisher<E>.Subscribe() method which will create a reference to the
	/// delegate and from that point on until a Publisher<E>.Unsubscribe() is invoked
	/// all events published by an object of type Publisher<E> will be delivered to 
	/// the consumer via a call to the delegate.  It is critical that the consumer
	/// follows up each subscription with an unsubscribe or otherwise the consumer
	/// object will never be garbage collected.
	/// 
	/// Associate events are also published which indicate that a subscription
	/// delegate has been added to an empty Publisher<E> and vice-versa.  These
	/// are SubscriptionListNotEmpty and SubscriptionListEmpty respectively.  These 
	/// events allow publishers to initialized any hardware or other resources
	/// needed to generate subscribed events.
	/// 
	/// </summary>
	public class Subscriber<E>
	{
		/// <summary>
		///  Event handler declaration.  Derived classes will need to implement this handler.
		/// </summary>
		/// <param name="evt">An instance of a an object of type E.</param>
		public delegate void EventOccurred( E evt );

		public  Subscriber()
		{
		}
	}

	public class Publisher<E>
	{
		public delegate void SubscriptionListEventHandler(object sender, EventArgs evt);
		public event SubscriptionListEventHandler SubscriptionListEmpty;
		public event SubscriptionListEventHandler SubscriptionListNotEmpty;

		protected Subscriber<E>.EventOccurred subscriptionList_;

		/// <summary>
		/// To receive events posted by this Publisher<E> instance, a consumer must
		/// create a delegate of type Subscriber<E>.EventOccurred (eg 
		/// Subscriber<E>.EventOccurred evtDelegate = new Subscriber<E>.EventOccurred( this.Handler );
		/// where the final argument specifies a callback function which will need to implement event
		/// processing in whatever way the consumer needs.  After creating the delegate reference, the
		/// consumer needs to pass the delegate to this Subsribe method (eg
		/// myPublisherInstance.Subscribe( evtDelegate ) )
		/// 
		/// As long as the delegate, evtDelegate in this case, is in scope in this Publisher instance, the
		/// delegate will be called when a corresponding event is posted by this Publisher instance.
		/// </summary>
		/// <param name="evtDelegate">A delegate reference created by the Subscriber.EventOccurred() method.</param>
		public void Subscribe(Subscriber<E>.EventOccurred evtDelegate)
		{
			bool empty = (subscriptionList_ == null);
			subscriptionList_ += evtDelegate;
			if ((empty) && (SubscriptionListNotEmpty != null)) 
			{
				SubscriptionListNotEmpty(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Each Subscriber<E> delegate passed to the Subscribe() method is referenced
		/// by the Publisher<E> instance.  The consumer needs to assure that Unsubscribe() is
		/// called just before the delegate goes out of scope otherwise the delegate will not
		/// be gc'ed and the Publisher<E> instance will not be gc'ed either.
		/// </summary>
		/// <param name="evtDelegate">A delegate reference created by the Subscriber.EventOccurred() method.</param>
		public void Unsubscribe(Subscriber<E>.EventOccurred evtDelegate)
		{
			if (subscriptionList_ != null) 
			{
				subscriptionList_ -= evtDelegate;
				if ((subscriptionList_ == null) && (SubscriptionListEmpty != null)) 
				{
					SubscriptionListEmpty(this, EventArgs.Empty);
				}
			}
		}

		public void Publish(E evt)
		{
			if (subscriptionList_ != null) 
			{
				subscriptionList_(evt);
			}
		}

		public bool HasSubscribers()
		{
			return (subscriptionList_ != null);
		}
	}
}
