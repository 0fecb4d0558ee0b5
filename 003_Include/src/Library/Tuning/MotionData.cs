/*
 * Defines a read-only move description and an event argument that wraps it. MoveData takes
 * position, distance, speed, acceleration, delay, direction, linearity, feed and scale values once
 * at construction and exposes them only through getters. MotionEventArgs hands one such instance
 * to event handlers.
 */
using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// An encapsulation of the data being used by a motion command.
    /// </summary>
    public class MoveData
    {
        private double position_;
        private double speed_;
        private double acceleration_;
        /// <summary>
        /// A whole number, unlike the other numeric values, which are doubles.
        /// </summary>
        private int delayTime_;
        private bool isLinear_;
        private double feedConstant_;
        private bool isPositive_;
        private double positionScale_;
        private double distance_;
        private double machineCycle_;

        /// <summary>
        /// Takes ten values in a fixed order, several of them adjacent doubles, so each argument
        /// must match its position. None of the values are validated or converted.
        /// </summary>
        public MoveData(double position, double speed, double acceleration, int delayTime, bool isLinear, double feedConstant, bool isPositive, double positionScale, double distance, double machineCycle)
        {
            position_ = position;
            speed_ = speed;
            acceleration_ = acceleration;
            delayTime_ = delayTime;
            isLinear_ = isLinear;
            feedConstant_ = feedConstant;
            isPositive_ = isPositive;
            positionScale_ = positionScale;
            distance_ = distance;
            machineCycle_ = machineCycle;
        }

        public double Position
        {
            get { return position_; }
        }

        public double Distance
        {
            get { return distance_; }
        }

        public double Speed
        {
            get { return speed_; }
        }

        public double Acceleration
        {
            get { return acceleration_; }
        }

        public int DelayTime
        {
            get { return delayTime_; }
        }

        public bool IsLinear
        {
            get { return isLinear_; }
        }

        public double MachineCycle
        {
            get { return machineCycle_; }
        }

        public double FeedConstant
        {
            get { return feedConstant_; }
        }

        public bool IsPositive
        {
            get { return isPositive_; }
        }

        public double PositionScale
        {
            get { return positionScale_; }
        }

    }

    /// <summary>
    /// Arguments that deal with an event containing MoveData.
    /// </summary>
    public class MotionEventArgs : EventArgs
    {
        private MoveData data_;

        /// <summary>
        /// Stores the reference as given. A null data is accepted and is returned unchanged by
        /// Data.
        /// </summary>
        public MotionEventArgs(MoveData data)
        {
            data_ = data;
        }

        /// <summary>
        /// Handlers receive the same instance, which cannot be changed through its read-only
        /// properties.
        /// </summary>
        public MoveData Data
        {
            get { return data_; }
        }
    }
}
