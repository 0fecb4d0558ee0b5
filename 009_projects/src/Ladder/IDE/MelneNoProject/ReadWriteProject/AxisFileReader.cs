/*
 * Reads axis settings from the project XML held in xmlDocument_ and turns them into feedback
 * receiver, soft limit and parameter data. BasicAxisFileReader reads servo axes (axis elements
 * with a node child) and encoder counters, and returns no virtual axes. VirtualAxisAxisFileReader
 * also reads axes with a virtualAxis child, both as virtual axes and for soft limits.
 * VFFAxisFileReader replaces the fixed VFF and ACCFIL defaults with values from each axis's
 * features properties. Each constructor sets version_, which ReadPns passes to the parameter
 * reader factory.
 */
using System.Collections.Generic;
using System.Xml;
using System;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Used to read all axes and networks from project XML file.
    /// </summary>
    public abstract class AxisFileReader : ConfigFileAccessor
    {
        /// <summary>
        /// Read all servo axes.
        /// </summary>
        public abstract List<FeedbackReceiverData> ReadServos();
        /// <summary>
        /// Read all counters.
        /// </summary>
        public abstract Dictionary<int, FeedbackReceiverData> ReadCounters();
        /// <summary>
        /// Read virtual axes.
        /// </summary>
        public abstract List<FeedbackReceiverData> ReadVirtualAxes();

        /// <summary>
        /// Keyed by axis name; each list holds the limits read for that axis.
        /// </summary>
        public abstract Dictionary<string, List<AxisSoftLimits>> ReadSoftLimits();

        /// <summary>
        /// Keyed by axis name; holds the parameter data read from each axis's own file.
        /// </summary>
        public abstract Dictionary<string, List<AxisPnData>> ReadPns();

        /// <summary>
        /// Per-axis hook called by ReadServos; the result is passed to FeedbackReceiverData as 1 or
        /// 0.
        /// </summary>
        protected abstract bool IsVFFEnabled(XmlNode xmlAxisNode);

        protected abstract int GetACCFILValue(XmlNode xmlAxisNode);

        public AxisFileReader(string fileName)
            : base(fileName, false)
        {
        }
    }

    public class BasicAxisFileReader : AxisFileReader
    {
        public BasicAxisFileReader(string fileName) : base(fileName)
        {
            // This version is later handed to SerializationManagerFactory in ReadPns.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
        }

        /// <summary>
        /// Read virtual axes.
        /// </summary>
        public override List<FeedbackReceiverData> ReadVirtualAxes()
        {
            // The basic reader supports no virtual axes, so callers always get an empty list.
            return new List<FeedbackReceiverData>();
        }
        
        /// <summary>
        /// Read all servo axes.
        /// </summary>
        public override List<FeedbackReceiverData> ReadServos()
        {
            List<FeedbackReceiverData> cfConfigList = new List<FeedbackReceiverData>();

            try
            {
                // If no axisList exists, axesNode is null and the next line throws; the empty
                // catch then returns an empty list.
                XmlNode axesNode = xmlDocument_.SelectSingleNode("descendant::axisList");
                // The node child is what marks a servo, so virtual axes and encoders are left out.
                XmlNodeList axisNodes = axesNode.SelectNodes("axis[node]");

                // An exception on any axis ends the loop; axes added before it are kept and later
                // ones are dropped.
                foreach (XmlNode axisNode in axisNodes)
                {
                    string nodeNumber = axisNode.SelectSingleNode("node").InnerText;
                    string servoNumber = axisNode.SelectSingleNode("number").InnerText;
                    string axisName = axisNode.SelectSingleNode("name").InnerText;

                    // GetAxisSettings must assign every out parameter, so these starting values
                    // are always replaced; without a filter node mavTimeConst arrives as 0.0.
                    double servoPosScale = 0.0;
                    double mavTimeConst = 0.1;
                    bool mavEnabled = false;

                    GetAxisSettings(axisNode, out servoPosScale, out mavEnabled, out mavTimeConst);
                    cfConfigList.Add(new FeedbackReceiverData(axisName, servoNumber, nodeNumber, servoPosScale,
                                                              0U, true, mavEnabled, mavTimeConst,
                                                              Convert.ToInt32(IsVFFEnabled(axisNode)), 
                                                              GetACCFILValue(axisNode)));
                }
            }
            catch { }

            return cfConfigList;
        }

        /// <summary>
        /// posScale is required: a missing driveConversion/posScale throws. Values are parsed with
        /// the invariant culture, so "1.5" must use a point. The moving average counts as enabled
        /// only when a timeConstant node is present; for example, a value of 0.25 gives mavEnabled
        /// true and mavTimeConst 0.25.
        /// </summary>
        public virtual void GetAxisSettings(XmlNode axisNode, out double posScale, out bool mavEnabled, out double mavTimeConst)
        {
            mavTimeConst = 0.0;
            mavEnabled = false;

            posScale = Convert.ToDouble(axisNode.SelectSingleNode("driveConversion/posScale").InnerText, System.Globalization.CultureInfo.InvariantCulture);
            XmlNode timeConstNode = axisNode.SelectSingleNode("filterList/filter/movingAverageFilter/timeConstant");
            if (timeConstNode != null)
            {
                mavEnabled = true;
                mavTimeConst = Convert.ToDouble(timeConstNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Read all counters.
        /// </summary>
        public override Dictionary<int, FeedbackReceiverData> ReadCounters()
        {
            // Keyed by port number rather than axis name; see AddCounters.
            Dictionary<int, FeedbackReceiverData> feedbackHash = new Dictionary<int, FeedbackReceiverData>();
            try
            {
                XmlNode axesNode = xmlDocument_.SelectSingleNode("descendant::axisList");

                // read lio_ext_encoders
                XmlNodeList extAxisNodes = axesNode.SelectNodes("axis[lioExtEncoder]");
                // First pass: axes that carry a lioExtEncoder child.
                AddCounters(feedbackHash, extAxisNodes);

                // read enc_ext_encoders
                extAxisNodes = axesNode.SelectNodes("descendant::externalAxis");
                // Second pass: externalAxis elements at any depth. AddCounters still reads
                // lioExtEncoder/resolution and unit, so an element without them throws. A repeated
                // port also throws on Add, and the catch returns the counters added so far.
                AddCounters(feedbackHash, extAxisNodes);

            }
            catch { }
            return feedbackHash;
        }

        private void AddCounters(Dictionary<int, FeedbackReceiverData> feedbackHash, XmlNodeList counterNodes)
        {
            const int COUNTER_OFFSET = 1;
            foreach(XmlNode extAxisNode in counterNodes)
            {
                string encoderNumber = extAxisNode.SelectSingleNode("number").InnerText;
                string axisName = extAxisNode.SelectSingleNode("name").InnerText;

                double encoderPosScale = Convert.ToDouble(extAxisNode.SelectSingleNode("driveConversion/posScale").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                UInt32 encoderResolution = Convert.ToUInt32(extAxisNode.SelectSingleNode("lioExtEncoder/resolution").InnerText);
                // Units are shifted by COUNTER_OFFSET, so unit 0 becomes key 1.
                int portNumber = Convert.ToInt32(extAxisNode.SelectSingleNode("lioExtEncoder/unit").InnerText) + COUNTER_OFFSET;
                
                // Counters use node "0", the encoder resolution, and the short constructor without
                // the VFF or ACCFIL values.
                feedbackHash.Add(portNumber, new FeedbackReceiverData(axisName, encoderNumber, "0", 
                                                                      encoderPosScale, 
                                                                      encoderResolution, false, false, 0.0));
            }
        }

        public override Dictionary<string, List<AxisSoftLimits>> ReadSoftLimits()
        {
            // Unlike the servo and counter reads, nothing here is caught, so a missing axisList
            // throws to the caller.
            Dictionary<string, List<AxisSoftLimits>> hash = new Dictionary<string, List<AxisSoftLimits>>();
            XmlNode axesNode = xmlDocument_.SelectSingleNode("descendant::axisList");
            AddSoftLimitsFromList(axesNode.SelectNodes("axis[node]"), hash);

            return hash;
        }

        /// <summary>
        /// The name is read outside the try, so a missing name ends the whole read. Inside the try,
        /// an axis that lacks asymmetric min or max is skipped silently. A duplicate name makes Add
        /// throw, which keeps the first entry. Each list holds one entry, added with limits
        /// disabled.
        /// </summary>
        protected virtual void AddSoftLimitsFromList(XmlNodeList axisNodes, Dictionary<string, List<AxisSoftLimits>> hash)
        {
            foreach (XmlNode axisNode in axisNodes)
            {
                string axisName = axisNode.SelectSingleNode("name").InnerText;

                try
                {
                    List<AxisSoftLimits> softLimits = new List<AxisSoftLimits>();

                    XmlNode asymmetricSoftLimitsNode = axisNode.SelectSingleNode("softLimits/pos/asymmetric");
                    bool enableSoftLimits = false;
                    double lowerPosLimit = Convert.ToDouble(asymmetricSoftLimitsNode.SelectSingleNode("min").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    double upperPosLimit = Convert.ToDouble(asymmetricSoftLimitsNode.SelectSingleNode("max").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    softLimits.Add(new AxisSoftLimits(enableSoftLimits, lowerPosLimit, upperPosLimit));

                    hash.Add(axisName, softLimits);
                }
                catch { }
            }
        }

        public override Dictionary<string, List<AxisPnData>> ReadPns()
        {
            // There is no try here either; a missing axisList throws to the caller.
            XmlNode axesNode = xmlDocument_.SelectSingleNode("descendant::axisList");
            XmlNodeList axisNodes = axesNode.SelectNodes("axis[node]");

            Dictionary<string, List<AxisPnData>> AxisPnHash = new Dictionary<string, List<AxisPnData>>();

            foreach (XmlNode axisNode in axisNodes)
            {
                string axisName = axisNode.SelectSingleNode("name").InnerText;

                // The parameter file path is built from the axis name and directory_.
                string axisFile = ConfigFileUtilities.GetAxisFileName(axisName, directory_);

                // Axes without a file get no entry, so callers cannot assume every servo has a
                // key.
                if (System.IO.File.Exists(axisFile))
                {
                    // version_ decides which reader the factory returns.
                    PnFileReader reader = SerializationManagerFactory.GetAxisPnReader(version_, axisName, axisFile);
                    // Two axes with the same name make Add throw an ArgumentException out of
                    // ReadPns.
                    AxisPnHash.Add(axisName, reader.ReadPns());
                }
            }

            return AxisPnHash;
        }

        /// <summary>
        /// The basic firmware level always reports VFF as on; this matches the VFF reader's default
        /// when no setting is found.
        /// </summary>
        protected override bool IsVFFEnabled(XmlNode xmlAxisNode)
        {
            return true;
        }

        /// <summary>
        /// ACCFIL defaults to 0, matching the VFF reader's fallback.
        /// </summary>
        protected override int GetACCFILValue(XmlNode xmlAxisNode)
        {
            return 0;
        }
    }

    public class VirtualAxisAxisFileReader : BasicAxisFileReader
    {
        public VirtualAxisAxisFileReader(string fileName)
            : base(fileName)
        {
        }

        public override List<FeedbackReceiverData> ReadVirtualAxes()
        {
            List<FeedbackReceiverData> cfConfigList = new List<FeedbackReceiverData>();

            try
            {
                XmlNode axesNode = xmlDocument_.SelectSingleNode("descendant::axisList");
                // The virtualAxis child marks virtual axes; they have no node element.
                XmlNodeList axisNodes = axesNode.SelectNodes("axis[virtualAxis]");

                foreach (XmlNode axisNode in axisNodes)
                {
                    // The number goes into the same argument slot that ReadServos fills with the
                    // servo number, and node is fixed to "0".
                    string nodeNumber = axisNode.SelectSingleNode("number").InnerText;
                    string axisName = axisNode.SelectSingleNode("name").InnerText;

                    double posScale = 0.0;
                    double mavTimeConst = 0.1;
                    bool mavEnabled = false;

                    // Virtual axes also need driveConversion/posScale, or the catch ends the loop.
                    GetAxisSettings(axisNode, out posScale, out mavEnabled, out mavTimeConst);
                    cfConfigList.Add(new FeedbackReceiverData(axisName, nodeNumber, "0",
                                                              posScale, 0U, true, mavEnabled, mavTimeConst));
                }
            }
            catch { }

            return cfConfigList;
        }

        public override Dictionary<string, List<AxisSoftLimits>> ReadSoftLimits()
        {
            // Servo limits are added first and virtual ones after. A virtual axis that shares a
            // servo's name fails its Add and is skipped, so the servo entry is kept.
            Dictionary<string, List<AxisSoftLimits>> hash = base.ReadSoftLimits();
            XmlNode axesNode = xmlDocument_.SelectSingleNode("descendant::axisList");

            AddSoftLimitsFromList(axesNode.SelectNodes("axis[virtualAxis]"), hash);

            return hash;
        }

    }

    public class VFFAxisFileReader : VirtualAxisAxisFileReader
    {
        public VFFAxisFileReader(string fileName)
            : base(fileName)
        {
            // Runs after the BasicAxisFileReader constructor and replaces the version it set.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.VelocityFeedForward);
        }
        
        protected override bool IsVFFEnabled(XmlNode axisNode)
        {
            XmlNode featuresNode = axisNode.SelectSingleNode("features");
            if (featuresNode != null)
            {
                // XPath contains tests the full text of the property, value included, against the
                // parameter number as a string; the first property that matches is used.
                XmlNode propertyNode = featuresNode.SelectSingleNode("directPositionControl/property[contains(., " + ParameterNumbers.VFFEnabled + ")]");
                if (propertyNode != null)
                {
                    // The value is parsed as an integer and any nonzero value means enabled; "0"
                    // gives false and "2" gives true. Parse errors reach the catch in ReadServos.
                    return Convert.ToBoolean(Convert.ToInt32(propertyNode.SelectSingleNode("value").InnerText));
                }
            }

            // default
            return true;
        }

        protected override int GetACCFILValue(XmlNode axisNode)
        {
            XmlNode featuresNode = axisNode.SelectSingleNode("features");
            if (featuresNode != null)
            {
                XmlNode propertyNode = featuresNode.SelectSingleNode("directPositionControl/property[contains(., " + ParameterNumbers.ACCFILValue + ")]");
                if (propertyNode != null)
                {
                    // The raw integer is returned; a value that is not a number throws into the
                    // ReadServos catch.
                    return Convert.ToInt32(propertyNode.SelectSingleNode("value").InnerText);
                }
            }

            // default
            return 0;
        }
    }
}
