/*
 * Client-side wrapper that turns drive parameter requests into XML-serializable request objects
 * and sends them to the controller's "DriveParam" module over a shared Connection. Each public
 * method fills one nested CommTypes request and calls Send with the reply type it expects. It then
 * turns a MessageError reply into an Exception carrying the returned text. Verify methods cast the
 * reply to their matching CommTypes reply class and return its ret field. Overloads that take a
 * timeout forward it to Send; the others call the Send overload without one.
 */
using System;
using Ixbeza.IEC61131.RMI.Util;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
public class DriveParam : IDriveParam
{
  /// <summary>
  /// Connection used by every request; the constructor sets it once and nothing here replaces it.
  /// </summary>
  protected Connection connection_;
  public DriveParam(Connection c) { connection_ = c; }

  /// <summary>
  /// Timeout variant: the same request as ApplyDefaultParams(axis, permanent), except that timeout
  /// is passed on to Send.
  /// </summary>
  public void ApplyDefaultParams(string axis, bool permanent, int timeout) {
    CommTypes.ApplyDefaultParams cmd = new CommTypes.ApplyDefaultParams();
    cmd.axis = axis;
    cmd.permanent = permanent;
    object reply = connection_.Send("DriveParam", cmd, typeof(AckReply), timeout);
    // A MessageError reply is raised as a plain Exception whose message is the reply's returned
    // text; any other reply is treated as success.
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }

  public void ApplyParamFile(string axis, string paramFileName, bool permanent, int timeout) {
    CommTypes.ApplyParamFile cmd = new CommTypes.ApplyParamFile();
    cmd.axis = axis;
    cmd.paramFileName = paramFileName;
    cmd.permanent = permanent;
    object reply = connection_.Send("DriveParam", cmd, typeof(AckReply), timeout);
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }

  /// <summary>
  /// axis and paramFileName are sent as parallel arrays, and this method does not compare their
  /// lengths; XmlSerializer writes each entry as its own repeated axis or paramFileName element.
  /// </summary>
  public void ApplyParamFiles(string[] axis, string[] paramFileName, bool permanent, int timeout) {
    CommTypes.ApplyParamFiles cmd = new CommTypes.ApplyParamFiles();
    cmd.axis = axis;
    cmd.paramFileName = paramFileName;
    cmd.permanent = permanent;
    object reply = connection_.Send("DriveParam", cmd, typeof(AckReply), timeout);
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }


  /// <summary>
  /// Same request as the timeout overload above, but Send is called without a timeout argument.
  /// </summary>
  public void ApplyDefaultParams(string axis, bool permanent) {
    CommTypes.ApplyDefaultParams cmd = new CommTypes.ApplyDefaultParams();
    cmd.axis = axis;
    cmd.permanent = permanent;
    object reply = connection_.Send("DriveParam", cmd, typeof(AckReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }
  /// <summary>
  /// Sends only the axis name and returns the ret flag from VerifyDefaultParamsReply.
  /// </summary>
  public bool VerifyDefaultParams(string axis) {
    CommTypes.VerifyDefaultParams cmd = new CommTypes.VerifyDefaultParams();
    cmd.axis = axis;
    object reply = connection_.Send("DriveParam", cmd, typeof(CommTypes.VerifyDefaultParamsReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
    // Any non-error reply is assumed to be VerifyDefaultParamsReply; if Send returned another
    // type, this cast throws InvalidCastException.
    CommTypes.VerifyDefaultParamsReply tmp =  (CommTypes.VerifyDefaultParamsReply)reply;
    return tmp.ret;
  }
  public void ApplyParamFile(string axis, string paramFileName, bool permanent) {
    CommTypes.ApplyParamFile cmd = new CommTypes.ApplyParamFile();
    cmd.axis = axis;
    cmd.paramFileName = paramFileName;
    cmd.permanent = permanent;
    object reply = connection_.Send("DriveParam", cmd, typeof(AckReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }
  public bool VerifyParamFile(string axis, string paramFileName) {
    CommTypes.VerifyParamFile cmd = new CommTypes.VerifyParamFile();
    cmd.axis = axis;
    cmd.paramFileName = paramFileName;
    object reply = connection_.Send("DriveParam", cmd, typeof(CommTypes.VerifyParamFileReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
    CommTypes.VerifyParamFileReply tmp =  (CommTypes.VerifyParamFileReply)reply;
    return tmp.ret;
  }
  public void CreateCurrentParamFile(string axis, string paramFileName) {
    CommTypes.CreateCurrentParamFile cmd = new CommTypes.CreateCurrentParamFile();
    cmd.axis = axis;
    cmd.paramFileName = paramFileName;
    object reply = connection_.Send("DriveParam", cmd, typeof(AckReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }
  public void CreateCurrentParamFiles(string[] axis, string[] paramFileName) {
    CommTypes.CreateCurrentParamFiles cmd = new CommTypes.CreateCurrentParamFiles();
    cmd.axis = axis;
    cmd.paramFileName = paramFileName;
    object reply = connection_.Send("DriveParam", cmd, typeof(AckReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }
  public void ApplyParamFiles(string[] axis, string[] paramFileName, bool permanent) {
    CommTypes.ApplyParamFiles cmd = new CommTypes.ApplyParamFiles();
    cmd.axis = axis;
    cmd.paramFileName = paramFileName;
    cmd.permanent = permanent;
    object reply = connection_.Send("DriveParam", cmd, typeof(AckReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
  }
  /// <summary>
  /// Returns the reply's ret array as deserialized, without comparing its length to the request
  /// arrays.
  /// </summary>
  public bool[] VerifyParamFiles(string[] axis, string[] paramFileName) {
    CommTypes.VerifyParamFiles cmd = new CommTypes.VerifyParamFiles();
    cmd.axis = axis;
    cmd.paramFileName = paramFileName;
    object reply = connection_.Send("DriveParam", cmd, typeof(CommTypes.VerifyParamFilesReply));
    if (reply is MessageError) {
      throw new Exception(((MessageError)reply).returned);
    }
    CommTypes.VerifyParamFilesReply tmp =  (CommTypes.VerifyParamFilesReply)reply;
    return tmp.ret;
  }

/// <summary>
/// Request and reply shapes for the DriveParam module. The XmlRoot and XmlElement strings fix the
/// element names in the XML, so renaming a C# field leaves the message unchanged, but editing an
/// attribute string changes it.
/// </summary>
public class CommTypes
{
  [XmlRoot("applyDefaultParams")]
  public class ApplyDefaultParams
  {
    [XmlElement("axis")]
    public string axis;
	/// <summary>
	/// permanent is a bool, so it is always serialized, as false when the caller did not ask for
	/// permanent storage.
	/// </summary>
	[XmlElement("permanent")]
    public bool permanent;
  }
  [XmlRoot("verifyDefaultParams")]
  public class VerifyDefaultParams
  {
    [XmlElement("axis")]
    public string axis;
  }
  [XmlRoot("verifyDefaultParamsReply")]
  public class VerifyDefaultParamsReply
  {
    [XmlElement("ret")]
    public bool ret;
  }
  [XmlRoot("applyParamFile")]
  public class ApplyParamFile
  {
    [XmlElement("axis")]
    public string axis;
	[XmlElement("paramFileName")]
    public string paramFileName;
	[XmlElement("permanent")]
    public bool permanent;
  }
  [XmlRoot("verifyParamFile")]
  public class VerifyParamFile
  {
    [XmlElement("axis")]
    public string axis;
	[XmlElement("paramFileName")]
    public string paramFileName;
  }
  [XmlRoot("verifyParamFileReply")]
  public class VerifyParamFileReply
  {
    [XmlElement("ret")]
    public bool ret;
  }
  [XmlRoot("createCurrentParamFile")]
  public class CreateCurrentParamFile
  {
    [XmlElement("axis")]
    public string axis;
	[XmlElement("paramFileName")]
    public string paramFileName;
  }
  [XmlRoot("createCurrentParamFiles")]
  public class CreateCurrentParamFiles
  {
    /// <summary>
    /// Arrays marked with XmlElement serialize as repeated sibling elements with no wrapper; for
    /// example, axis {"A","B"} becomes two axis elements.
    /// </summary>
    [XmlElement("axis")]
    public string[] axis;
	[XmlElement("paramFileName")]
    public string[] paramFileName;
  }
  [XmlRoot("applyParamFiles")]
  public class ApplyParamFiles
  {
    [XmlElement("axis")]
    public string[] axis;
	[XmlElement("paramFileName")]
    public string[] paramFileName;
	[XmlElement("permanent")]
    public bool permanent;
  }
  [XmlRoot("verifyParamFiles")]
  public class VerifyParamFiles
  {
    [XmlElement("axis")]
    public string[] axis;
	[XmlElement("paramFileName")]
    public string[] paramFileName;
  }
  [XmlRoot("verifyParamFilesReply")]
  public class VerifyParamFilesReply
  {
    /// <summary>
    /// Repeated ret elements deserialize into this array in document order.
    /// </summary>
    [XmlElement("ret")]
    public bool[] ret;
  }
}
}
}
