/*
 * Sends a single empty abortAllMotion request to the controller's "MotionManager" module and turns
 * a MessageError reply into an Exception carrying the reply's returned text.
 */
using System;
using Ixbeza.IEC61131.RMI.Util;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
public class MotionManager : IMotionManager
{
  protected Connection connection_;
  public MotionManager(Connection c) { connection_ = c; }

  public void AbortAllMotion() {
    CommTypes.AbortAllMotion cmd = new CommTypes.AbortAllMotion();
    object reply = connection_.Send("MotionManager", cmd, typeof(AckReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }

public class CommTypes
{
  /// <summary>
  /// No fields, so it serializes as a bare root element.
  /// </summary>
  [XmlRoot("abortAllMotion")]
  public class AbortAllMotion
  {
  }
}
}
}
