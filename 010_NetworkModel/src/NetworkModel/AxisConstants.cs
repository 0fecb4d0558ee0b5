/*
 * Holds the fixed axis-number bands for external encoders and virtual axes, and picks the lowest
 * free axis number in a band. GetNextAxisNumber takes the nodes already in use and a band, such as
 * one of the first/last pairs exposed here.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel {
    public static class AxisConstants {
        private const int firstExternalAxisNumber_ = 21;
        private const int lastExternalAxisNumber_ = 25;
        private const int firstVirtualAxisNumber_ = 26;
        private const int lastVirtualAxisNumber_ = 32;
        private const String axis_ = "AXIS";
        
        public static int ExternalEncoderLastAxisNumber {
            get {
                return lastExternalAxisNumber_;
            }
        }

        public static int ExternalEncoderFirstAxisNumber {
            get {
                return firstExternalAxisNumber_;
            }
        }
		
        public static int VirtualAxisLastAxisNumber {
            get {
                return lastVirtualAxisNumber_;
            }
        }
		
        public static int VirtualAxisFirstAxisNumber {
            get {
                return firstVirtualAxisNumber_;
            }
        }
		
        public static string Axis {
            get {
                return axis_;
            }
        }

        /// <summary>
        /// Builds every candidate from min to max as a string, removes each value a node reports
        /// for ParameterNumbers.AxisNumber, and returns the smallest one left. With min 21, max 25
        /// and nodes using "21" and "23", it returns "22". A full band, or a min greater than max,
        /// returns "0". Matching is exact string equality.
        /// </summary>
        public static string GetNextAxisNumber(List<DeviceNode> axisList, int min, int max) {
            List<string> possibleVals = new List<string>();
            string temp;
            
            for(int i=min; i<=max; i++) {
                possibleVals.Add(i.ToString());
            }
				
            foreach (DeviceNode node in axisList) {
                temp = node.GetInstanceParameterAsString(ParameterNumbers.AxisNumber);
                if (possibleVals.Contains(temp)) {
                    possibleVals.Remove(temp);
                }
            }

            if(possibleVals.Count > 0) {
                return possibleVals[0];
            }
            else {
                return "0";
            }
        }
    }
}
