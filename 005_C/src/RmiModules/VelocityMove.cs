using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   public class VelocityMove : IVelocityMove
   {
      #region Proxied Methods
      // Move the given axes at the given velocities.
      // @param axisGroup: The axis group in which to move the axes
      // @param vel: The commanded velocities of each axis ordered consistent with the modGroup, in user units.
      // @param tLimit: The maximum duration, in seconds, that the motion command should run.
      // @return: A segment ID of the motion command issued, which can be used to determine when the specified segment completes.
      public ulong MoveVelocity (string axisGroup, double[] vel, double[] tLimit)
      {
         // Send the proper message
         CommTypes.MoveVelocity cmd = new CommTypes.MoveVelocity();
         cmd.axisGroup = axisGroup;
         cmd.vel = vel;
         cmd.tLimit = tLimit;
         object result = connection_.Send("VelocityMove", cmd, typeof(CommTypes.MoveVelocityReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
         // Return the requested value
         CommTypes.MoveVelocityReply data = (CommTypes.MoveVelocityReply)result;
         return data.segID;
      }
     
      #endregion
      // Message context classes
      public class CommTypes
      {
         
         [XmlRoot("moveVelocity")]
         public class MoveVelocity
         {
            // The axis group in which to move the axes
            [XmlElement("axisGroup")]
            public string axisGroup;
            
            // The commanded velocities of each axis ordered consistent with the modGroup, in user units.
            [XmlElement("vel")]
            public double[] vel;
            
            // The maximum duration, in seconds, that the motion command should run.
            [XmlElement("tLimit")]
            public double[] tLimit;
         }
           
         [XmlRoot("moveVelocityReply")]
         public class MoveVelocityReply
         {
            // A segment ID of the motion command issued, which can be used to determine when the specified segment completes.
            [XmlElement("segID")]
            public ulong segID;
         }
      
      }
      
      public VelocityMove(Connection c)
      {
         connection_ = c;
      }
      
      protected Connection connection_;
   }
}
