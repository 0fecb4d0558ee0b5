using System.IO;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Container for Config File Writers.
  /// </summary>
  public class ConfigFilesWriter
  {
    private IConfigFileWriter axisWriter_ = null;
    
    /// <summary>
    /// Axis file writer.
    /// </summary>
    /// <value>The axis file writer.</value>
    public IConfigFileWriter AxisFileWriter
    {
      get {return axisWriter_;} 
    }
    
    /// <summary>
    /// Sets the axis file writer.
    /// </summary>
    /// <param name="writer">writer.</param>
    internal void SetAxisFileWriter(IConfigFileWriter writer)
    {
      axisWriter_ = writer;
    }
    
    private IConfigFileWriter ioWriter_ = null;
    
    /// <summary>
    /// Io file writer.
    /// </summary>
    /// <value>The Io file writer.</value>
    public IConfigFileWriter IoFileWriter
    {
      get {return ioWriter_;}
    }
    
    /// <summary>
    /// Sets the Io file writer.
    /// </summary>
    /// <param name="writer">writer.</param>
    internal void SetIoFileWriter(IConfigFileWriter writer)
    {
      ioWriter_ = writer;
    }
    
    private IConfigFileWriter userDataWriter_ = null;
    
    /// <summary>
    /// User data file writer.
    /// </summary>
    /// <value>The user data file writer.</value>
    public IConfigFileWriter UserDataFileWriter
    {
      get {return userDataWriter_;}
    }

    /// <summary>
    /// Sets the user data file writer.
    /// </summary>
    /// <param name="writer">writer.</param>
    internal void SetUserDataFileWriter(IConfigFileWriter writer)
    {
      userDataWriter_ = writer;
    }

    private IConfigFileWriter hardwareWriter_ = null;

    /// <summary>
    /// Hardware file writer.
    /// </summary>
    /// <value>The hardware file writer.</value>
    public IConfigFileWriter HardwareFileWriter
    {
      get {return hardwareWriter_;}
    }

    /// <summary>
    /// Sets the hardware file writer.
    /// </summary>
    /// <param name="writer">writer.</param>
    internal void SetHardwareFileWriter(IConfigFileWriter writer)
    {
      hardwareWriter_ = writer;
    }

    private IConfigFileWriter servoNetWriter_ = null;
    
    /// <summary>
    /// ServoNet file writer.
    /// </summary>
    /// <value>The ServoNet file writer.</value>
    public IConfigFileWriter ServoNetFileWriter
    {
      get {return servoNetWriter_;}
    }

    /// <summary>
    /// Sets the ServoNet file writer.
    /// </summary>
    /// <param name="writer">writer.</param>
    internal void SetServoNetFileWriter(IConfigFileWriter writer)
    {
      servoNetWriter_ = writer;
    }

    private IConfigFileWriter taskWriter_ = null;
    
    /// <summary>
    /// Task file writer.
    /// </summary>
    /// <value>The Task file writer.</value>
    public IConfigFileWriter TaskFileWriter
    {
      get {return taskWriter_;} 
    }

    /// <summary>
    /// Sets the Task file writer.
    /// </summary>
    /// <param name="writer">writer.</param>
    internal void SetTaskFileWriter(IConfigFileWriter writer)
    {
      taskWriter_ = writer;
    }
  }
}
