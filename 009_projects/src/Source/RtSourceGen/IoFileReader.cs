using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Abstract class for reading Io.xml.
  /// </summary>
  public abstract class IoFileReader : ConfigFileReader
  {

    /// <summary>
    /// Gets the mavlink io data.
    /// </summary>
    /// <returns>The mavlink io data.</returns>
    public abstract Dictionary<string, MLinkIoData> GetMavlinkIoData();
    
    /// <summary>
    /// Gets the eip io data.
    /// </summary>
    /// <returns>The eip io data.</returns>
    public abstract List<EipIoData> GetEipIoData();
    
    /// <summary>
    /// Gets the feedback receiver data.
    /// </summary>
    /// <returns>The feedback receiver data.</returns>
    public abstract List<FeedbackReceiverData> GetFeedbackReceiverData();
    
    /// <summary>
    /// Gets the retain value.
    /// </summary>
    /// <returns><c>true</c>, if retain value was gotten, <c>false</c> otherwise.</returns>
    public abstract bool GetRetainValue();
    
    /// <summary>
    /// Gets the controller data.
    /// </summary>
    /// <returns>The controller data.</returns>
    public abstract ControllerData GetControllerData();
  }
}
