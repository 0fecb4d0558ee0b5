using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Ixbeza.IEC61131.RMI.Util
{
    /// <summary>
    /// A publisher class that provides support for publishing events using identifiers.
    /// </summary>
    ///
    /// <typeparam name="E">
    /// The type of the argument that is used to notify subscribers of a publishing event.
    /// </typeparam>
    /// <typeparam name="Key">
    /// The event key type for identifying specific events.
    /// </typeparam>
    public class CompositePublisher<E,Key>
    {
        /// <summary>
        /// To be notified events pertaining to composite subscription list empty/non-empty.
        /// </summary>
        ///
        /// <param name="sender">
        /// The object that is publishing this event.
        /// </param>
        /// <param name="evt">
        /// The <see cref="CompositePublisherEvent"/> object containing 
        /// the event data.
        /// </param>
        public delegate void CompositePublisherEventHandler (Object sender,CompositePublisherEvent evt);

        /// <summary>
        /// This class subclasses EventArgs to support transport of an identifier.
        /// </summary>
        public class CompositePublisherEvent : EventArgs
        {
            /// <summary>
            /// This method is the constructor for CompositePublisherEvent objects.
            /// </summary>
            ///
            /// <param name="k">
            /// The event identifier being associated with this object.
            /// </param>
            public CompositePublisherEvent(Key k)
            {
                key = k;
            }
            
            /// <summary>
            /// This member contains the event's key.
            /// </summary>
            public readonly Key key;
        } // CompositePublisher.CompositePublisherEvent

        /// <summary>
        /// Event handling definitions for handling notifications of when the composite subscription list has become empty.
        /// The first time an event subscriber is added to what was previously an empty list, a
        /// SubscriptionListNotEmpty event will be issued to this interface.
        /// </summary>
        public event CompositePublisherEventHandler SubscriptionListEmpty
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { listIsEmpty += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { listIsEmpty -= value; }
        }
        private event CompositePublisherEventHandler listIsEmpty;

        /// <summary>
        /// Event handling definitions for handling notifications of when the composite subscription list has become non-empty.
        /// When the subscription list no longer has any subscribers, the <see cref="SubscriptionListEmpty"/>
        /// event will be issued.
        /// </summary>
        public event CompositePublisherEventHandler SubscriptionListNotEmpty
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { listIsNotEmpty += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { listIsNotEmpty -= value; }
        }
        private event CompositePublisherEventHandler listIsNotEmpty;

        /// <summary>
        /// This method will add the supplied event delegate and key to the list of subscribers for event
        /// processing.  The delegate is expected to take the form of Subscriber::EventOccurred event handler.</summary>
        /// <param name="evtDelegate">
        /// The event delegate that defines interests in events issued by this publisher.
        /// </param>
        /// <param name="k">
        /// The event identifier being associated with this subscriber.
        /// </param>
        public void Subscribe(Subscriber<E>.EventOccurred evtDelegate, Key k)
        {
            bool publishEvent = false;
            Publisher<E> publisher;

            lock (publisherMap_)
            {
                publisherMap_.TryGetValue(k, out publisher);
                if (publisher == null)
                {
                    publisher = new Publisher<E>();
                    publisherMap_.Add(k, publisher);
                    publishEvent = true;
                }

                publisher.Subscribe(evtDelegate);
            }

            if (publishEvent && listIsNotEmpty != null)
            {
                listIsNotEmpty(this, new CompositePublisherEvent(k));
            }
        } // Subscribe

        /// <summary>
        /// This method will remove the supplied event delegate from the list of subscribers for event
        /// processing.  The delegate is expected to take the form of Subscriber::EventOccurred event handler.
        /// </summary>
        /// <param name="evtDelegate">
        /// The event delegate that is no longer desired to be an event subscriber.
        /// </param>
        /// <param name="k">
        /// The event identifier being associated with this subscriber.
        /// </param>
        public void Unsubscribe(Subscriber<E>.EventOccurred evtDelegate, Key k)
        {
            bool publishEvent = false;
            Publisher<E> publisher;
            
            lock(publisherMap_)
            {
                publisherMap_.TryGetValue(k, out publisher);
                if (publisher != null)
                {
                    publisher.Unsubscribe(evtDelegate);
                    
                    if (!publisher.HasSubscribers())
                    {
                        publisherMap_.Remove(k);
                        publishEvent = true;
                    }    
                }
            }

            if (publishEvent && listIsEmpty != null)
            {
                listIsEmpty(this, new CompositePublisherEvent(k));
            }
        } // Unsubscribe

        /// <summary>
        /// This method is used to send events to registered subscribers.  All registrations that were defined with
        /// the supplied key will have the event issued to them.
        /// </summary>
        /// <param name="evt">
        /// The parameters detailing encapsulating data for the published event.
        /// </param>
        /// <param name="k">
        /// The key that identifies the subscribed that should get the publication.
        /// </param>
        public void Publish(E evt,Key k)
        {
            Publisher<E> publisher;
            lock(publisherMap_)
            {
                publisherMap_.TryGetValue(k, out publisher);
            }

            if (publisher != null)
            {
                publisher.Publish(evt);
            }
        } // Publish

        /// <summary>
        /// Reports whether there are any subscribers for the supplied identifier.
        /// </summary>
        /// <returns>true when there is atleast one event subscriber</returns>
        public bool HasSubscribers(Key k)
        {
            Publisher<E> publisher;
            lock (publisherMap_)
            {
                publisherMap_.TryGetValue(k, out publisher);
            }

            return publisher != null;
        } // HasSubscribers

        /// <summary>
        /// Reports whether there are any subscribers to this publisher.
        /// </summary>
        /// <returns>true when there is at least one event subscriber</returns>
        public bool HasSubscriber()
        {
            return publisherMap_.Count > 0;
        } // HasSubscriber

        protected Dictionary<Key, Publisher<E>> publisherMap_ = new Dictionary<Key,Publisher<E>>();
    } //  CompositePublisher
} // Ixbeza.IEC61131.RMI.Util
