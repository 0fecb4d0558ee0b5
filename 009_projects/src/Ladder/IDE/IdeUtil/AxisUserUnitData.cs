/*
 * Holds one axis's user-unit settings. The constructor takes the feed constant, machine cycle,
 * input and output ratios, position scale, unit label, load type and node number, and the
 * properties return them. Only the two ratios can be changed after construction.
 */
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class AxisUserUnitData
    {
        double feedConstant_;
        double machineCycle_;
        double inputRatio_;
        double outputRatio_;
        double positionScale_;
        string userUnits_;
        int nodeNumber_;
        string loadType_;

        /// <summary>
        /// The parameter order differs from the field order: loadType comes before nodeNumber.
        /// Callers that pass arguments by position must follow this signature.
        /// </summary>
        public AxisUserUnitData(double feedConstant, double machineCycle, double inputRatio, double outputRatio, double positionScale, string userUnits, string loadType, int nodeNumber)
        {
            this.feedConstant_ = feedConstant;
            this.machineCycle_ = machineCycle;
            this.inputRatio_ = inputRatio;
            this.outputRatio_ = outputRatio;
            this.positionScale_ = positionScale;
            this.userUnits_ = userUnits;
            this.nodeNumber_ = nodeNumber;
            this.loadType_ = loadType;
        }

        public double FeedConstant
        {
            get
            {
                return feedConstant_;
            }
        }

        public int NodeNumber
        {
            get
            {
                return nodeNumber_;
            }
        }

        public double MachineCycle
        {
            get
            {
                return machineCycle_;
            }
        }

        /// <summary>
        /// InputRatio and OutputRatio are the only settable properties. Every other value is fixed
        /// once the object is built.
        /// </summary>
        public double InputRatio
        {
            get
            {
                return inputRatio_;
            }
            set
            {
                inputRatio_ = value;
            }
        }

        public double OutputRatio
        {
            get
            {
                return outputRatio_;
            }
            set
            {
                outputRatio_ = value;
            }
        }

        public double PositionScale
        {
            get
            {
                return positionScale_;
            }
        }

        public string UserUnits
        {
            get
            {
                return userUnits_;
            }
        }

        public string LoadType
        {
            get
            {
                return loadType_;
            }
        }
    }
}
