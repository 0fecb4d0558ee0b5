using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   public class TorqueMove : ITorqueMove
   {
      #region Proxied Methods
      // Apply torque from the current position until the segment is stopped, paused, or aborted.
      // @param axisGroup: The axis group in which to move the axes
      // @param trq: The desired torque set points of each axis.
      // @param vLimit: The velocity limits of each axis.
      // @return: A segment ID of the motion command issued, which can be used to determine when the specified segment completes.
      public ulong MoveTorque (string axisGroup, double[] trq, double[] vLimit)
      {
         // Send the proper message
         CommTypes.MoveTorque cmd = new CommTypes.MoveTorque();
         cmd.axisGroup = axisGroup;
         cmd.trq = trq;
         cmd.vLimit = vLimit;
         object result = connection_.Send("TorqueMove", cmd, typeof(CommTypes.MoveTorqueReply));

         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);

         // Return the requested value
         CommTypes.MoveTorqueReply data = (CommTypes.MoveTorqueReply)result;
         return data.segID;
      }

      #endregion
      // Message context classes
      public class CommTypes
      {
         [XmlRoot("moveTorque")]
         public class MoveTorque
         {
            [XmlElement("axisGroup")]
            public string axisGroup;

            [XmlElement("trq")]
            public double[] trq;

            [XmlElement("vLimit")]
            public double[] vLimit;
         }

         [XmlRoot("moveTorqueReply")]
         public class MoveTorqueReply
         {
            // A segment ID of the motion command issued.
            [XmlElement("segID")]
            public ulong segID;
         }
      }

      public TorqueMove(Connection c)
      {
         connection_ = c;
      }

      protected Connection connection_;
   }
}
