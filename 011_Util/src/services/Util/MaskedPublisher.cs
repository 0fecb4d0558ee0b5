using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Ixbeza.IEC61131.RMI.Util
{
    /// <summary>
    /// A publisher class that provides support for publishing events using masks.
    /// </summary>
    ///
    /// <typeparam name="E">
    /// The type of the argument that is used to notify subscribers of a publishing event.
    /// </typeparam>
    /// <typeparam name="M">
    /// The mask type that is used to mask the published events.
    /// </typeparam>
    public class MaskedPublisher<E, M> where M : new()
    {
        /// <summary>
        /// Interface used for defining how to compose masks.
        /// </summary>
        public interface IComposer
        {
            /// <summary>
            /// Combines the input masks together.
            /// </summary>
            /// <param name="m1">
            /// mask 1
            /// </param>
            /// <param name="m2">
            /// mask 2
            /// </param>
            /// <returns>
            /// The combined mask
            /// </returns>
            M Compose(M m1, M m2);

            /// <summary>
            /// Compares the two provided masks
            /// </summary>
            /// <param name="m1">
            /// mask 1
            /// </param>
            /// <param name="m2">
            /// mask 2
            /// </param>
            /// <returns>
            /// true when the masks are equal.
            /// </returns>
            bool Equals(M m1, M m2);

            /// <summary>
            /// Evaluates whether the two provided subscription masks overlaps such that
            /// subscribers from each should be notified of an event.
            /// </summary>
            /// <param name="m1">
            /// publish mask
            /// </param>
            /// <param name="m2">
            /// subscription mask
            /// </param>
            /// <returns>
            /// true when the masks are considered overlapping such that an event should be issued.
            /// </returns>
            bool Overlaps(M m1, M m2);
        } // MaskedPublisher::IComposer

        /// <summary>
        /// To be notified events pertaining to composite mask changes.
        /// </summary>
        ///
        /// <param name="sender">
        /// The object that is publishing this event.
        /// </param>
        /// <param name="evt">
        /// The <see cref="CompositeMaskEvent"/> object containing 
        /// the event data.
        /// </param>
        public delegate void CompositeMaskEventHandler (object sender,CompositeMaskEvent evt);

        /// <summary>
        /// This class subclasses EventArgs to support transport of mask changes.
        /// </summary>
        public class CompositeMaskEvent : EventArgs
        {
            /// <summary>
            /// This method is the constructor for CompositeMaskEvent objects
            /// </summary>
            ///
            /// <param name="oldM">
            /// The old mask being associated with this object.
            /// </param>
            /// <param name="newM">
            /// The new mask being associated with this object.
            /// </param>
            public CompositeMaskEvent(M oldM, M newM)
            {
                oldMask = oldM;
                newMask = newM;
            }

            /// <summary>
            /// This member contains the old mask
            /// </summary>
            public readonly M oldMask;

            /// <summary>
            /// This member contains the new mask
            /// </summary>
            public readonly M newMask;

        } // MaskPublisher::CompositeMaskEvent

        /// <summary>
        /// Event handling definitions for handling notifications of when the composite mask has changed.
        /// </summary>
        public event CompositeMaskEventHandler CompositeMaskChanged
        {
            // These locks cover only the add and remove accessors of the event, locking on this
            // instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { compositeMaskChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { compositeMaskChanged -= value; }
        }
        private event CompositeMaskEventHandler compositeMaskChanged;

        /// <summary>
        /// This method is the constructor for MaskPublisher objects
        /// </summary>
        ///
        /// <param name="composer">
        /// The mask composer class being used for this publisher.
        /// </param>
        public MaskedPublisher(IComposer composer)
        {
            maskComposer_ = composer;
            // Starts equal to the composite of an empty map, so the first subscription compares
            // against the same baseline UpdateCompositeMask would build.
            compositeMask_ = new M();
            // Keys are matched by the dictionary's default equality for M, not by
            // IComposer.Equals.
            subscriptionMap_ = new Dictionary<M, Subscriber<E>.EventOccurred>();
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
        public void Subscribe(Subscriber < E > .EventOccurred evtDelegate, M mask)
        {
            // Another delegate on an existing mask leaves the set of keys unchanged, so the
            // composite is not recomputed on this path.
            if (subscriptionMap_.ContainsKey(mask))
            {
                Subscriber<E>.EventOccurred existingEvent;
                subscriptionMap_.TryGetValue(mask, out existingEvent);
                if (existingEvent != null)
                {
                    // Delegates are immutable; += builds a new multicast instance, so it has to be
                    // stored back into the map.
                    existingEvent += evtDelegate;
                    subscriptionMap_[mask] = existingEvent;
                }
            }
            else
            {
                // Only a new key can change the composite mask.
                subscriptionMap_.Add(mask, evtDelegate);
                UpdateCompositeMask();
            }
        }

        /// <summary>
        /// This method will remove the supplied event delegate from the list of subscribers for event
        /// processing.  The delegate is expected to take the form of Subscriber::EventOccurred event handler.
        /// </summary>
        /// <param name="evtDelegate">
        /// The event delegate that is no longer desired to be an event subscriber.
        /// </param>
        /// <param name="mask">
        /// The event identifier being associated with this subscriber.
        /// </param>
        public void Unsubscribe(Subscriber<E>.EventOccurred evtDelegate, M mask)
        {
            if (subscriptionMap_.ContainsKey(mask))
            {
                Subscriber<E>.EventOccurred existingEvent;
                subscriptionMap_.TryGetValue(mask, out existingEvent); 
                if (existingEvent == null)
                {
                    return;
                }
                // Removes the last matching invocation; if evtDelegate is not in the list, the
                // delegate comes back unchanged.
                existingEvent -= evtDelegate;
                // A null result means the last handler for this mask is gone, so the key is
                // dropped and the composite recomputed.
                if (existingEvent == null)
                {
                    subscriptionMap_.Remove(mask);
                    UpdateCompositeMask();
                }
                else
                {
                    // Some handlers remain, so the key set and composite stay as they are.
                    subscriptionMap_[mask] = existingEvent;
                }
            }
        } // Unsubscribe

        /// <summary>
        /// This method is used to send events to registered subscribers.   
        /// </summary>
        /// <param name="evt">
        /// The parameters detailing encapsulating data for the published event.
        /// </param>
        /// <param name="mask">
        /// The mask that is used to identify subscriber events that should get the publication.
        /// </param>
        public void Publish(E evt, M mask)
        {
            // Dispatch walks a copy of the map, so a handler may Subscribe or Unsubscribe during
            // Publish without breaking the enumeration; such changes take effect from the next
            // Publish.
            foreach(KeyValuePair < M, Subscriber < E > .EventOccurred > entry in new List<KeyValuePair<M, Subscriber<E>.EventOccurred>>(subscriptionMap_))
            {
                // The publish mask goes first and the subscription mask second, matching the
                // parameter order of IComposer.Overlaps.
                if (entry.Value != null && maskComposer_.Overlaps(mask,entry.Key))
                {
                    // Handlers run synchronously on the caller's thread; an exception from one
                    // stops delivery to the remaining entries.
                    entry.Value(evt);
                }
            }
        } // Publish

        /// <summary>
        /// This method updates the composite mask based upon the entries in the subscription map.
        /// </summary>
        protected void UpdateCompositeMask()
        {
            // Folding starts from new M(), so an empty map gives new M(); Compose should treat
            // that value as neutral.
            M composite = new M();

            foreach(M mask in subscriptionMap_.Keys)
            {
                composite = maskComposer_.Compose(composite, mask);  
            }

            // Change is judged by the composer's Equals, so adding or removing a mask that leaves
            // the composite the same raises no event.
            if (!maskComposer_.Equals(compositeMask_,composite))
            {
                if (compositeMaskChanged != null)
                {
                    // Raised before compositeMask_ is replaced, so a handler reading CompositeMask
                    // still sees the old value; the event args carry both masks.
                    compositeMaskChanged(this, new CompositeMaskEvent(compositeMask_,composite));
                }

                // Updated only when the composite differs, after subscribers have been notified.
                compositeMask_ = composite;
            }
        } // UpdateCompositeMask

        /// <summary>
        /// Gets current state of the composite mask.
        /// </summary>
        ///
        /// <value>
        /// The value of the current state of the composite mask for this publisher.
        /// </value>
        public M CompositeMask { get { return compositeMask_; } }
        
        protected M compositeMask_;
        protected IComposer maskComposer_;
        protected Dictionary<M, Subscriber<E>.EventOccurred> subscriptionMap_;
    } //  MaskedPublisher
} // Ixbeza.IEC61131.RMI.Util
