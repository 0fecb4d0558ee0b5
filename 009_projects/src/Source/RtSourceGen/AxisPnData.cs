namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Stores a servo driver's pn number and its value.
  /// </summary>
  public class AxisPnData
  {
    private ulong pn_;
    private ulong val_;
    private string axisName_;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="AxisPnData "/> class.
    /// </summary>
    /// <param name="pn">Pn number.</param>
    /// <param name="val">Pn value.</param>
    /// <param name="axisName">Name of the MechatroLink-II servo axis.</param>
    public AxisPnData(ulong pn, ulong val, string axisName)
    {
      pn_ = pn;
      val_ = val;
      axisName_ = axisName;
    }
    
    /// <summary>
    /// Gets the pn.
    /// </summary>
    /// <value>Pn number.</value>
    public ulong Pn
    {
      get {return pn_;}
    }
    
    /// <summary>
    /// Gets the val.
    /// </summary>
    /// <value>The val.</value>
    public ulong Val
    {
      get {return val_;}
    }
    
    /// <summary>
    /// Gets the name of the axis.
    /// </summary>
    /// <value>The name of the axis.</value>
    public string AxisName
    {
      get {return axisName_;}
    }
  }
}
