using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   public class RotaryMove : IRotaryMove
   {
      #region Proxied Methods
      // Move the axis to the commanded position after a number of revolutions.
      // @param axisGroup: The axis group in which to move the axes
      // @param type: Rotary move type (RotaryType: shortest, longest, positive or negative path).
      // @param nRevs: Number of revolutions to complete the motion.
      // @param pos: The commanded position, in user units.
      // @param vel: Aggregate velocity.
      // @param accel: Aggregate acceleration.
      // @param decel: Aggregate deceleration.
      // @return: A segment ID of the motion command issued, which can be used to determine when the specified segment completes.
      public ulong MoveRotary (string axisGroup, short type, int nRevs, double pos, double vel, double accel, double decel)
      {
         // Send the proper message
         CommTypes.MoveRotary cmd = new CommTypes.MoveRotary();
         cmd.axisGroup = axisGroup;
         cmd.type = type;
         cmd.nRevs = nRevs;
         cmd.pos = pos;
         cmd.vel = vel;
         cmd.accel = accel;
         cmd.decel = decel;
         object result = connection_.Send("RotaryMove", cmd, typeof(CommTypes.MoveRotaryReply));

         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);

         // Return the requested value
         CommTypes.MoveRotaryReply data = (CommTypes.MoveRotaryReply)result;
         return data.segID;
      }

      #endregion
      // Message context classes
      public class CommTypes
      {
         [XmlRoot("moveRotary")]
         public class MoveRotary
         {
            [XmlElement("axisGroup")]
            public string axisGroup;

            [XmlElement("type")]
            public short type;

            [XmlElement("nRevs")]
            public int nRevs;

            [XmlElement("pos")]
            public double pos;

            [XmlElement("vel")]
            public double vel;

            [XmlElement("accel")]
            public double accel;

            [XmlElement("decel")]
            public double decel;
         }

         [XmlRoot("moveRotaryReply")]
         public class MoveRotaryReply
         {
            // A segment ID of the motion command issued.
            [XmlElement("segID")]
            public ulong segID;
         }
      }

      public RotaryMove(Connection c)
      {
         connection_ = c;
      }

      protected Connection connection_;
   }
}
