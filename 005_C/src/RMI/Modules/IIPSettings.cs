using System;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// ConfigurationUtility
public interface IIPSettings {
  /// <summary>
  /// Allows user to choose to set the hostname before the controller reboots, or current if no reboot necessary, such as when changing DHCP status
  /// </summary>
  /// <param name="hostname">Controller hostname </param>
  /// <param name="target">Target mode for setting current or after reboot</param>
  void SetHostname(string hostname, Int16 target);

  /// <summary>
  /// Allows user to choose to get the hostname before the controller reboots, or current if no reboot necessary, such as when changing DHCP status
  /// </summary>
  /// <param name="target">Target mode for setting current or after reboot</param>
  /// <return>Controller hostname </return>
  string GetHostname(Int16 target);

  /// <summary>
  /// Sets the controller host IP address with the specified target mode of current or after controller reboot
  /// </summary>
  /// <param name="ipAddr">IP Address of controller</param> 
  /// <param name="target">Target mode for setting current or after reboot</param>
  void SetIPAddress(string ipAddr, Int16 target);

  /// <summary>
  /// Gets the controller host IP address with the specified target mode of current or after controller reboot.
  /// </summary>
  /// <param name="target">Target mode for setting current or after reboot</param>
  /// <return>IP Address of controller</return> 
  string GetIPAddress(Int16 target);

  /// <summary>
  /// Sets the controller host IP address subnet mask with the specified target mode of current or after controller reboot
  /// </summary>
  /// <param name="subnetMask">Controller's IP address subnet mask</param> 
  /// <param name="target">Target mode for setting current or after reboot</param>
  void SetSubnetMask(string subnetMask, Int16 target);

  /// <summary>
  /// Gets the controller host IP address subnet mask with the specified target mode of current or after controller reboot
  /// </summary>
  /// <param name="target">Target mode for setting current or after reboot</param>
  /// <return>Controller's IP address subnet mask</return> 
  string GetSubnetMask(Int16 target);

  /// <summary>
  /// Indicates if the controller is set for DHCP or not.
  /// </summary>
  /// <return>Bool indicating if controller is DHCP or not</return>
  bool IsDHCPClient();
    
  /// <summary>
  /// Sets the default gateway for the controller, network or internet access with the 
  /// specified target mode of current or after controller reboot.
  /// </summary>
  /// <param name="gateway">IP address of controller gateway</param>
  /// <param name="target">Target mode for setting current or after reboot</param>
  void SetGateway(string gateway, Int16 target);

  /// <summary>
  /// Gets the default gateway for the controller, network or internet access with the 
  /// specified target mode of current or after controller reboot.
  /// </summary>
  /// <return>IP address of controller gateway</return>
  /// <param name="target">Target mode for setting current or after reboot</param>
  string GetGateway(Int16 target);
}
}
