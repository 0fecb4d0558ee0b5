/*
 * Records why one device node is unsupported on a firmware version: the offending parameters, the
 * minimum firmware they need, and extra reasons, each with its own minimum version. AddParameter
 * keeps MinFirmware at the highest version seen, while AddAdditionalReason leaves it unchanged.
 */
using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel {
	public class UnsupportedDeviceNode {
		private DeviceNode node_;
		private List<IDeviceInstanceParameter> parameterList_;
		private List<UnsupportedReason> additionalReasons_;
		private ProductVersion requiredFirmware_;

		/// <summary>
		/// Chains to the two-argument constructor first, so the list exists before the parameter is
		/// added.
		/// </summary>
		public UnsupportedDeviceNode(DeviceNode node, IDeviceInstanceParameter parameter, ProductVersion paramReqVersion) : this(node, paramReqVersion) {
			parameterList_.Add(parameter);
		}

		public UnsupportedDeviceNode(DeviceNode node, ProductVersion requiredFirmware) {
			node_ = node;
			parameterList_ = new List<IDeviceInstanceParameter>();
			requiredFirmware_ = requiredFirmware;
			additionalReasons_ = new List<UnsupportedReason>();            
		}

		public UnsupportedDeviceNode(DeviceNode node, List<IDeviceInstanceParameter> parameterList, ProductVersion requiredFirmware) {
			node_ = node;
			requiredFirmware_ = requiredFirmware;
			// The caller's list is kept, not copied, so later additions on either side are shared.
			// A null list throws after the fields are set.
			parameterList_ = parameterList;
			additionalReasons_ = new List<UnsupportedReason>();
			if (parameterList_ == null) {
				throw new ArgumentNullException("UnsupportedDeviceNode constructor: Parameter List Cannot be NULL");
			}
		}

		public DeviceNode Node {
			get {
				return node_;
			}
		}

		public List<IDeviceInstanceParameter> ParameterList {
			get {
				return parameterList_;
			}
		}

		public ProductVersion MinFirmware {
			get {
				return requiredFirmware_;
			}
		}

		public List<UnsupportedReason> AdditionalReasons {
			get {
				return additionalReasons_;
			}
		}

		public void AddParameter(IDeviceInstanceParameter parameter, ProductVersion paramReqVersion) {
			// Replaces the stored version only when the new one is higher, so MinFirmware ends as
			// the maximum of the starting version and every added parameter's version.
			if (requiredFirmware_.CompareTo(paramReqVersion) < 0) {
				requiredFirmware_ = paramReqVersion;
			}			
			parameterList_.Add(parameter);
		}

        public void AddAdditionalReason(ProductVersion minVersion, string reason) {
			additionalReasons_.Add(new UnsupportedReason(minVersion, reason));
        }
	}

	public class UnsupportedReason {
		private ProductVersion requiredFirmware_;
		private string reason_;

		/// <summary>
		/// This constructor is internal, so code outside this assembly gets reasons only through
		/// AddAdditionalReason.
		/// </summary>
		internal UnsupportedReason(ProductVersion minVersion, string reason) {
			requiredFirmware_ = minVersion;
			reason_ = reason;
		}

		public string Reason {
			get {
				return reason_;
			}
		}

		public ProductVersion MinRequired {
			get {
				return requiredFirmware_;
			}
		}
	}
}
