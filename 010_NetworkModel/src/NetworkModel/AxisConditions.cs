using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Tracks the drive pn xml state of each axis by name. An axis with no entry counts as neither
    /// read nor due to be written.
    /// </summary>
    public class AxisConditions
    {
        private Dictionary<string, AxisReadWriteStates> axisStateHash_ = new Dictionary<string, AxisReadWriteStates>();

        public void ResetAxisReadStates()
        {
            axisStateHash_.Clear();
        }

        /// <summary>
        /// This function is called when you have read or written a drive pn xml.  This call
        /// can change the value of a variable to determine if the an axis has been changed
        /// since the last read.
        /// </summary>
        public void Saved()
        {
            // The keys are copied first because the loop reassigns and removes entries, and
            // changing a Dictionary while enumerating it throws.
            string[] axisNames = new string[axisStateHash_.Count];
            axisStateHash_.Keys.CopyTo(axisNames, 0);

            for (int i = 0; i < axisNames.Length; i++)
            {
                if (axisStateHash_[axisNames[i]] == AxisReadWriteStates.BeenReadAndChanged)
                {
                    axisStateHash_[axisNames[i]] = AxisReadWriteStates.BeenRead;
                }
                else if (axisStateHash_[axisNames[i]] == AxisReadWriteStates.ForceWrite)
                {
                    // After a save, a ForceWrite axis loses its entry and drops out of
                    // GetDrivePnXmlAxesToWrite. BeenRead entries stay.
                    axisStateHash_.Remove(axisNames[i]);
                }
            }
        }

        /// <summary>
        /// This function is called when a drive has a drive pn xml read from its device.
        /// This file will have been changed since it was read and should be marked to indicate
        /// that the file can be written to the axis and also that it was changed during a read
        /// operation.
        /// </summary>
        /// <param name="axisName">Axis who has had it's file read.</param>
        public void AxisRead(string axisName)
        {
            if (!axisStateHash_.ContainsKey(axisName))
            {
                axisStateHash_.Add(axisName, AxisReadWriteStates.BeenRead);
            }
            else
            {
                // A read only upgrades ForceWrite. BeenRead and BeenReadAndChanged are left alone,
                // so a read never clears a pending change.
                if (axisStateHash_[axisName] == AxisReadWriteStates.ForceWrite)
                {
                    axisStateHash_[axisName] = AxisReadWriteStates.BeenReadAndChanged;
                }
            }
        }

        /// <summary>
        /// Function is called when a project file has been changed in some way that
        /// could affect the pns on the servo.  This will indicate that the file can be written
        /// to the axis and that the file has been changed since a read was completed.
        /// 
        /// This is how we determine if the user should be prompted of changes to the pns when
        /// they upload an axis.
        /// </summary>
        /// <param name="axisName">Axis to mark as having changed data.</param>
        public void AxisPnsChanged(string axisName)
        {
            if (!axisStateHash_.ContainsKey(axisName))
            {
                axisStateHash_.Add(axisName, AxisReadWriteStates.BeenReadAndChanged);
            }
            else
            {
                // This overwrites any state, including ForceWrite.
                axisStateHash_[axisName] = AxisReadWriteStates.BeenReadAndChanged;
            }
        }

        /// <summary>
        /// The the drive pn xml has been changed in a way that did not affect the axis.
        /// </summary>
        public void ForceWriteDrivePnXml(string axisName)
        {
            if (!axisStateHash_.ContainsKey(axisName))
            {
                // The entry is only added when the axis has none, so an axis already read or
                // changed keeps its state.
                axisStateHash_.Add(axisName, AxisReadWriteStates.ForceWrite);
            }
        }

        #region Helper Functions
        /// <summary>
        /// This value is used to determine if we need to warn the user that the parameters in the axis have been changed while doing
        /// an upload.
        /// </summary>
        public bool HasAxisBeenRead(string axisName)
        {
            return (axisStateHash_.ContainsKey(axisName) &&
                (axisStateHash_[axisName] == AxisReadWriteStates.BeenReadAndChanged || axisStateHash_[axisName] == AxisReadWriteStates.BeenRead));
        }

        public bool HavePnsChanged(string axisName)
        {
            return (axisStateHash_.ContainsKey(axisName) &&
                (axisStateHash_[axisName] == AxisReadWriteStates.BeenReadAndChanged));
        }

        public List<string> GetDrivePnXmlAxesToWrite()
        {
            List<string> drivePnXmlAxesToWrite = new List<string>();
            foreach (KeyValuePair<string, AxisReadWriteStates> kvp in axisStateHash_)
            {
                // Unknown is never assigned in this class, so every tracked axis is returned, in
                // dictionary enumeration order.
                if (kvp.Value == AxisReadWriteStates.BeenRead ||
                    kvp.Value == AxisReadWriteStates.BeenReadAndChanged ||
                    kvp.Value == AxisReadWriteStates.ForceWrite)
                {
                    drivePnXmlAxesToWrite.Add(kvp.Key);
                }
            }

            return drivePnXmlAxesToWrite;
        }

        private enum AxisReadWriteStates
        {
            Unknown,
            ForceWrite,
            BeenRead,
            BeenReadAndChanged
        }
        #endregion
    }
}
