namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Container for controller part data.
  /// </summary>
  public class ControllerData
  {
    private string partNum_;
    private string hardwareProfileModel_;
    private string firmwareModel_;
    private string firmwareVersion_;
    private string servoNetModel_;
    private string cpuModel_;

    /// <summary>
    /// Initializes a new instance of the <see cref="ControllerData"/> class.
    /// </summary>
    /// <param name="partNum">Part No.</param>
    /// <param name="hardwareProfile">Hardware profile.</param>
    /// <param name="firmwareModel">Firmware model.</param>
    /// <param name="fimrwareVersion">Fimrware version.</param>
    /// <param name="servoNetModel">ServoNet module type.</param>
    /// <param name="cpuModel">CPU model type.</param>
    public ControllerData(string partNum, string hardwareProfile, string firmwareModel, string fimrwareVersion, string servoNetModel, string cpuModel)
    {
      partNum_ = partNum;
      hardwareProfileModel_ = hardwareProfile;
      firmwareModel_ = firmwareModel;
      firmwareVersion_ = fimrwareVersion;
      servoNetModel_ = servoNetModel;
      cpuModel_ = cpuModel;
    }

    /// <summary>
    /// Gets the part no.
    /// </summary>
    /// <value>The part no.</value>
    public string PartNum
    {
      get {return partNum_;}
    }
    
    /// <summary>
    /// Gets the hardware profile model.
    /// </summary>
    /// <value>The hardware profile model.</value>
    public string HardwareProfileModel
    {
      get {return hardwareProfileModel_;}
    }
    
    /// <summary>
    /// Gets the firmware model.
    /// </summary>
    /// <value>The firmware model.</value>
    public string FirmwareModel
    {
      get {return firmwareModel_;}
    }
    
    /// <summary>
    /// Gets the firmware version.
    /// </summary>
    /// <value>The firmware version.</value>
    public string FirmwareVersion
    {
      get {return firmwareVersion_;}
    }
    
    /// <summary>
    /// Gets the servo net model.
    /// </summary>
    /// <value>The servo net model.</value>
    public string ServoNetModel
    {
      get {return servoNetModel_;}
    }
    
    /// <summary>
    /// Gets the CPU model.
    /// </summary>
    /// <value>The CPU model.</value>
    public string CPUModel
    {
      get {return cpuModel_;}
    }
  }
}
