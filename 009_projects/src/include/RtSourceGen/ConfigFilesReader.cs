using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Container for all config file readers.
  /// </summary>
  public class ConfigFilesReader
  {
    private AxisFileReader axisReader_ = null;
    
    /// <summary>
    /// Reads the axis file.
    /// </summary>
    /// <value>The axis file reader.</value>
    public AxisFileReader AxisFileReader
    {
      get {return axisReader_;} 
    }
    
    /// <summary>
    /// Sets the axis file reader.
    /// </summary>
    /// <param name="reader">reader.</param>
    internal void SetAxisFileReader(AxisFileReader reader)
    {
      axisReader_ = reader;
    }

    private IoFileReader ioReader_ = null;
    
    /// <summary>
    /// Reads the Io file.
    /// </summary>
    /// <value>The Io file reader.</value>
    public IoFileReader IoFileReader
    {
      get {return ioReader_;}
    }
    
    /// <summary>
    /// Sets the Io file reader.
    /// </summary>
    /// <param name="reader">reader.</param>
    internal void SetIoFileReader(IoFileReader reader)
    {
      ioReader_ = reader;
    }
    
    private UserDataFileReader userDataReader_ = null;
    
    /// <summary>
    /// Reads the user data file.
    /// </summary>
    /// <value>The user data file reader.</value>
    public UserDataFileReader UserDataFileReader
    {
      get {return userDataReader_;} 
    }

    /// <summary>
    /// Sets the user data file reader.
    /// </summary>
    /// <param name="reader">reader.</param>
    internal void SetUserDataFileReader(UserDataFileReader reader)
    {
      userDataReader_ = reader;
    }

    private HardwareFileReader hardwareReader_ = null;
    
    /// <summary>
    /// Reads the hardware file.
    /// </summary>
    /// <value>The hardware file reader.</value>
    public HardwareFileReader HardwareFileReader
    {
      get {return hardwareReader_;} 
    }

    /// <summary>
    /// Sets the hardware file reader.
    /// </summary>
    /// <param name="reader">reader.</param>
    internal void SetHardwareFileReader(HardwareFileReader reader)
    {
      hardwareReader_ = reader;
    }

    private ServoNetFileReader servoNetReader_ = null;
    
    /// <summary>
    /// Reads the ServoNet file.
    /// </summary>
    /// <value>The ServoNet file reader.</value>
    public ServoNetFileReader ServoNetFileReader
    {
      get {return servoNetReader_;} 
    }

    /// <summary>
    /// Sets the ServoNet file reader.
    /// </summary>
    /// <param name="reader">reader.</param>
    internal void SetServoNetFileReader(ServoNetFileReader reader)
    {
      servoNetReader_ = reader;
    }

    private TaskFileReader taskReader_ = null;
    
    /// <summary>
    /// Reads the Task file.
    /// </summary>
    /// <value>The Task file reader.</value>
    public TaskFileReader TaskFileReader
    {
      get {return taskReader_;} 
    }

    /// <summary>
    /// Sets the Task file reader.
    /// </summary>
    /// <param name="reader">reader.</param>
    internal void SetTaskFileReader(TaskFileReader reader)
    {
      taskReader_ = reader;
    }
  }
}
