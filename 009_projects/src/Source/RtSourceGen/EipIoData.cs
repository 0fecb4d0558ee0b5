using System.Net;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Eip io data.
  /// </summary>
  public class EipIoData
  {
    private ushort id_;
    private IPAddress address_;
    private string statusVariable_;
    private string comment_;
    private string name_;
    private string ioGroup_;
    private EipIoInstanceData inputInstance_;
    private EipIoInstanceData outputInstance_;
    private EipConfigInstanceData configInstance_;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Ixbeza.IEC61131.MelneNoProject.EipIoData"/> class.
    /// </summary>
    /// <param name="id">Unique device segment Id.</param>
    /// <param name="address">Ip address.</param>
    /// <param name="statusVariable">Status variable.</param>
    /// <param name="comment">Comment.</param>
    /// <param name="ioGroup">Io group.</param>
    /// <param name="name">Name.</param>
    /// <param name="inputInstance">Input data instance.</param>
    /// <param name="outputInstance">Output data instance.</param>
    /// <param name="configInstance">Config data instance.</param>
    public EipIoData(ushort id, IPAddress address, string statusVariable, string comment, 
                     string ioGroup, string name, EipIoInstanceData inputInstance, 
                     EipIoInstanceData outputInstance, EipConfigInstanceData configInstance)
    {
      id_ = id;
      address_ = address;
      comment_ = comment;
      statusVariable_ = statusVariable;
      name_ = name;
      ioGroup_ = ioGroup;
      inputInstance_ = inputInstance;
      outputInstance_ = outputInstance;
      configInstance_ = configInstance;
    }
    
    /// <summary>
    /// Gets the unique device segment Id.
    /// </summary>
    /// <value>The unique device segment Id.</value>
    public ushort Id
    {
      get {return id_;}
    }
    
    /// <summary>
    /// Gets the ip address.
    /// </summary>
    /// <value>The ip address.</value>
    public IPAddress IpAddress
    {
      get {return address_;}
    }
    
    /// <summary>
    /// Gets the comment.
    /// </summary>
    /// <value>The comment.</value>
    public string Comment
    {
      get {return comment_;}
    }
    
    /// <summary>
    /// Gets the io group.
    /// </summary>
    /// <value>The io group.</value>
    public string IoGroup
    {
      get {return ioGroup_;}
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get {return name_;}
    }
    
    /// <summary>
    /// Gets the status variable.
    /// </summary>
    /// <value>The status variable.</value>
    public string StatusVariable
    {
      get {return statusVariable_;}
    }
    
    /// <summary>
    /// Gets the input data instance.
    /// </summary>
    /// <value>The input data instance.</value>
    public EipIoInstanceData InputInstance
    {
      get {return inputInstance_;}
    }
    
    /// <summary>
    /// Gets the output data instance.
    /// </summary>
    /// <value>The output data instance.</value>
    public EipIoInstanceData OutputInstance
    {
      get {return outputInstance_;}
    }
    
    /// <summary>
    /// Gets the config data instance.
    /// </summary>
    /// <value>The config data instance.</value>
    public EipConfigInstanceData ConfigInstance
    {
      get {return configInstance_;}
    }
  }
}
