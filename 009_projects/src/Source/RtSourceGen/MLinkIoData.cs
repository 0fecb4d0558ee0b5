namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Container for MechatroLink io data.
  /// </summary>
  public class MLinkIoData
  {
    private string nodeNumber_;
    private string networkNumber_;
    private string partNumber_;

    /// <summary>
    /// Initializes a new instance of the <see cref="MLinkIoData"/> class.
    /// </summary>
    /// <param name="networkNumber">Network number.</param>
    /// <param name="nodeNumber">Node number.</param>
    /// <param name="partNumber">Part number.</param>
    public MLinkIoData(string networkNumber, string nodeNumber, string partNumber)
    {
      networkNumber_ = networkNumber;
      nodeNumber_ = nodeNumber;
      partNumber_ = partNumber;
    }

    /// <summary>
    /// Gets the node number.
    /// </summary>
    /// <value>The node number.</value>
    public string NodeNumber
    {
      get {return nodeNumber_;}
    }

    /// <summary>
    /// Gets the network number.
    /// </summary>
    /// <value>The network number.</value>
    public string NetworkNumber
    {
      get {return networkNumber_;}
    }

    /// <summary>
    /// Gets the part number.
    /// </summary>
    /// <value>The part number.</value>
    public string PartNumber
    {
      get {return partNumber_;}
    }
  }
}
