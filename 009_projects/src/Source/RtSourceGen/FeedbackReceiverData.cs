namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Container for feedback data.
  /// </summary>
  public class FeedbackReceiverData
  {
    private string axisName_;
    private string axisNumber_;
    private string nodeNumber_;
    private double posScale_;
    private uint resolution_;
    private bool servo_;
    private bool mavEnabled_;
    private double mavTimeConst_;
    private int vffEnabled_ = 1;
    private int accfilValue_;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="FeedbackReceiverData"/> class.
    /// </summary>
    /// <param name="axisName">Name of the MLink axis.</param>
    /// <param name="axisNumber">Axis number.</param>
    /// <param name="nodeNumber">Node number.</param>
    /// <param name="posScale">Position scale.</param>
    /// <param name="resolution">Resolution.</param>
    /// <param name="servo">If true servo; otherwise, step.</param>
    /// <param name="mavEnabled">True if mav is enabled. False otherwise.</param>
    /// <param name="mavTimeConst">Mav time constant.</param>
    public FeedbackReceiverData(string axisName, string axisNumber, string nodeNumber, 
                                double posScale, uint resolution, bool servo, bool mavEnabled, 
                                double mavTimeConst)
    {
      axisName_ = axisName;
      axisNumber_ = axisNumber;
      nodeNumber_ = nodeNumber;
      posScale_ = posScale;
      resolution_ = resolution;
      servo_ = servo;
      mavEnabled_ = mavEnabled;
      mavTimeConst_ = mavTimeConst;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Ixbeza.IEC61131.MelneNoProject.FeedbackReceiverData"/> class.
    /// </summary>
    /// <param name="axisName">Name of the MLink axis.</param>
    /// <param name="axisNumber">Axis number.</param>
    /// <param name="nodeNumber">Node number.</param>
    /// <param name="posScale">Position scale.</param>
    /// <param name="resolution">Resolution.</param>
    /// <param name="servo">If true servo; otherwise, step.</param>
    /// <param name="mavEnabled">True if mav is enabled. False otherwise.</param>
    /// <param name="mavTimeConst">Mav time constant.</param>
    /// <param name="vffEnabled">Vff enabled value.</param>
    /// <param name="accfilValue">Accfil value.</param>
    public FeedbackReceiverData(string axisName, string axisNumber, string nodeNumber,
                                double posScale, uint resolution, bool servo, bool mavEnabled,
                                double mavTimeConst, int vffEnabled, int accfilValue)
                                  :this(axisName, axisNumber, nodeNumber, posScale, resolution, servo, mavEnabled, mavTimeConst)
    {
      vffEnabled_ = vffEnabled;
      accfilValue_ = accfilValue;
    }
    
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="Ixbeza.IEC61131.MelneNoProject.FeedbackReceiverData"/> is servo.
    /// </summary>
    /// <value><c>true</c> if servo; otherwise, <c>false</c>.</value>
    public bool Servo
    {
      get {return servo_;}
      set {servo_ = value;}
    }
    
    /// <summary>
    /// Gets or sets the name of the axis.
    /// </summary>
    /// <value>The name of the axis.</value>
    public string AxisName
    {
      get {return axisName_;}
      set {axisName_ = value;}
    }
    
    /// <summary>
    /// Gets or sets the axis number.
    /// </summary>
    /// <value>The axis number.</value>
    public string AxisNumber
    {
      get {return axisNumber_;}
      set {axisNumber_ = value;}
    }
    
    /// <summary>
    /// Gets or sets the node number.
    /// </summary>
    /// <value>The node number.</value>
    public string NodeNumber
    {
      get {return nodeNumber_;}
      set {nodeNumber_ = value;}
    }
    
    /// <summary>
    /// Gets or sets the position scale.
    /// </summary>
    /// <value>The position scale.</value>
    public double PositionScale
    {
      get {return posScale_;}
      set {posScale_ = value;}
    }
    
    /// <summary>
    /// Gets or sets the encoder resolution.
    /// </summary>
    /// <value>The encoder resolution.</value>
    public uint EncoderResolution
    {
      get {return resolution_;}
      set {resolution_ = value;}
    }
    
    /// <summary>
    /// Gets a value indicating whether this <see cref="Ixbeza.IEC61131.MelneNoProject.FeedbackReceiverData"/> mav enabled.
    /// </summary>
    /// <value><c>true</c> if mav enabled; otherwise, <c>false</c>.</value>
    public bool MAVEnabled
    {
      get {return mavEnabled_;}
    }
    
    /// <summary>
    /// Gets or sets the mav time const.
    /// </summary>
    /// <value>The mav time const.</value>
    public double MAVTimeConst
    {
      get {return mavTimeConst_;}
      set {mavTimeConst_ = value;}
    }

    /// <summary>
    /// Gets value indicating whether VFF is enable or disabled.
    /// </summary>
    /// <value>VFF Enabled</value>
    public int VffEnabled
    {
      get { return vffEnabled_; }
    }

    /// <summary>
    /// Gets value indicating value of accfil.
    /// </summary>
    /// <value>AccfilValue.</value>
    public int AccfilValue
    {
      get { return accfilValue_; }
    }
  }
}
