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
    /// The type of the event that is used to notify subscribers of a publishing event.
    /// </typeparam>
    /// <typeparam name="M">
    /// The mask type that is used to mask the published events.
    /// </typeparam>
    /// <typeparam name="Key">
    /// The event key type for identifying specific events.
    /// </typeparam>
    public class CompositeMaskedPublisher<E,M,Key> where M : new()
    {
        /// <summary>
        /// Event is issued when the composite mask changes for a particular key.
        /// </summary>
        public class CompositeMaskedEvent : EventArgs
        {

            /// <summary>
            /// This method is the constructor for CompositeMaskedEvent objects
            /// </summary>
            ///
            /// <param name="oldM">
            /// The old mask being associated with this object.
            /// </param>
            /// <param name="newM">
            /// The new mask being associated with this object.
            /// </param>
            /// <param name="k">
            /// The event identifier being associated with this object.
            /// </param>
            public CompositeMaskedEvent(M oldM, M newM, Key k)
            {
                key = k;
                oldMask = oldM;
                newMask = newM;
            }

            /// <summary>
            /// This member contains the event's key.
            /// </summary>
            public readonly Key key;

            /// <summary>
            /// This member contains the old mask
            /// </summary>
            public readonly M oldMask;

            /// <summary>
            /// This member contains the new mask
            /// </summary>
            public readonly M newMask;

        } // CompositeMaskedPublisher::CompositeMaskedEvent

        /// <summary>
        /// To be notified events pertaining to composite mask changes.
        /// </summary>
        ///
        /// <param name="sender">
        /// The object that is publishing this event.
        /// </param>
        /// <param name="evt">
        /// The CompositeMaskedEvent object containing 
        /// the event data.
        /// </param>
        public delegate void CompositeMaskEventHandler (Object sender,CompositeMaskedEvent evt);

        /// <summary>
        /// Event handling definitions for handling notifications of when the composite mask for a key has changed.
        /// </summary>
        public event CompositeMaskEventHandler CompositeMaskChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { compositeMaskChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { compositeMaskChanged -= value; }
        }
        private event CompositeMaskEventHandler compositeMaskChanged;

        /// <summary>
        /// This method is the constructor for CompositeMaskedPublisher objects
        /// </summary>
        ///
        /// <param name="composer">
        /// The mask composer class being used for this publisher.
        /// </param>
        /// <param name="emptyMask">
        /// The value that represents the an empty composite mask.
        /// </param>
        public CompositeMaskedPublisher(MaskedPublisher<E, M>.IComposer composer, M emptyMask)
        {
            maskComposer_ = composer;
            emptyMask_ = emptyMask;
        }

        /// <summary>
        /// This method will add the supplied event delegate and mask to the list of subscribers for event
        /// processing.  The delegate is expected to take the form of Subscriber::EventOccurred event handler.</summary>
        /// <param name="evtDelegate">
        /// The event delegate that defines interests in events issued by this publisher.
        /// </param>
        /// <param name="mask">
        /// The mask identifying events that this delegate is interested in.
        /// </param>
        /// <param name="k">
        /// The event identifier being associated with this subscriber.
        /// </param>
        public void Subscribe(Subscriber<E>.EventOccurred evtDelegate, M mask, Key k)
        {
            M oldMask = emptyMask_;
            M newMask = emptyMask_;
            MaskedPublisher<E, M> maskPublisher;

            lock (publisherMap_)
            {
                publisherMap_.TryGetValue(k, out maskPublisher);
                if (maskPublisher == null)
                {
                    maskPublisher = new MaskedPublisher<E, M>(maskComposer_);
                    publisherMap_.Add(k, maskPublisher);
                } 
                else
                {
                    oldMask = maskPublisher.CompositeMask;
                }            

                maskPublisher.Subscribe(evtDelegate, mask);
                newMask = maskPublisher.CompositeMask;
            }

            if (!maskComposer_.Equals(oldMask, newMask) && compositeMaskChanged != null)
            {
                compositeMaskChanged(this, new CompositeMaskedEvent(oldMask, newMask, k));
            }
        } // Subscribe

        /// <summary>
        /// This method will remove the supplied event delegate from the list of subscribers for event
        /// processing.  The delegate is expected to take the form of Subscriber::EventOccurred event handler.
        /// </summary>
        /// <param name="evtDelegate">
        /// The event delegate that is no longer desired to be an event subscriber.
        /// </param>
        /// <param name="mask">
        /// The mask that identifies events that this delegate is interested in. 
        /// </param>
        /// <param name="k">
        /// The event identifier being associated with this subscriber.
        /// </param>
        public void Unsubscribe(Subscriber<E>.EventOccurred evtDelegate, M mask, Key k)
        {
            M oldMask = emptyMask_;
            M newMask = emptyMask_;
            MaskedPublisher<E, M> maskPublisher;
            
            lock(publisherMap_)
            {
                publisherMap_.TryGetValue(k, out maskPublisher);
                if (maskPublisher != null)
                {
                    oldMask = maskPublisher.CompositeMask;
                    maskPublisher.Unsubscribe(evtDelegate, mask);
                    newMask = maskPublisher.CompositeMask;
                    
                    // once the composite mask is empty, the publisher has no subscribers left and can be removed.
                    if (maskComposer_.Equals(newMask, emptyMask_))
                    {
                        publisherMap_.Remove(k); 
                    }
                }
            }

            if (!maskComposer_.Equals(oldMask, newMask) && compositeMaskChanged != null)
            {
                compositeMaskChanged(this, new CompositeMaskedEvent(oldMask, newMask, k));
            }
        } // Unsubscribe

        /// <summary>
        /// This method is used to send events to registered subscribers.   
        /// </summary>
        /// <param name="evt">
        /// The parameters detailing encapsulating data for the published event.
        /// </param>
        /// <param name="mask">
        /// The event mask that is used to identify subscriber events that should get the publication.
        /// </param>
        /// <param name="k">
        /// The event key that is used to identify subscriber events that should get the publication.
        /// </param>
        public void Publish(E evt, M mask, Key k)
        {
            MaskedPublisher<E,M> maskPublisher;
            lock (publisherMap_)
            {
                publisherMap_.TryGetValue(k, out maskPublisher);
            }
            if (maskPublisher != null)
            {
                maskPublisher.Publish(evt,mask);
            }
        } // Publish

        /// <summary>
        /// Reports whether there are any subscribers for the supplied composite mask publisher.
        /// </summary>
        /// <returns>
        /// true when there is atleast one masked entry within the event subsribers publisher list.
        /// </returns>
        public bool HasSubscribers(Key k)
        {
            MaskedPublisher<E, M> maskPublisher;
            lock (publisherMap_)
            {
                publisherMap_.TryGetValue(k, out maskPublisher);
            }

            return maskPublisher != null;
        } // HasSubscribers

        /// <summary>
        /// Reports whether there are any subscribers to this publisher.
        /// </summary>
        /// <returns>true when there is at least one event subscriber</returns>
        public bool HasSubscriber()
        {
            return publisherMap_.Count > 0;
        } // HasSubscriber

        protected readonly M emptyMask_;
        protected Dictionary<Key, MaskedPublisher<E, M>> publisherMap_ = new Dictionary<Key, MaskedPublisher<E, M>>();
        private MaskedPublisher<E, M>.IComposer maskComposer_;
    } //  CompositeMaskedPublisher
} // Ixbeza.IEC61131.RMI.Util
