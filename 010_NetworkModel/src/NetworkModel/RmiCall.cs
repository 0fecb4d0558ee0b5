/*
 * Describes one remote method call by namespace, class and method names, a return type and a
 * parameter list, all fixed in the constructor. Names are normalised there so they are never null,
 * which lets the joined-name properties and the equality members use them without null checks.
 */
namespace Ixbeza.IEC61131.NetworkModel {
	using System;
	using System.Collections.Generic;
    using System.Text;

	internal class RmiCall: IRmiCall {

		private string rmiNamespace_;
		private string rmiClass_;
		private string rmiMethodName_;
		private Type returnType_;
		private List<IRmiParameter> parameterList_;


		/// <summary>
		/// Null names become empty strings and every name is trimmed, so " Io " and "Io" give equal
		/// calls; a null return type throws.
		/// </summary>
		public RmiCall(string rmiNamespace, string rmiClass, string rmiMethodName, 
		Type returnType, List<IRmiParameter> parameterList) {
			this.returnType_ = returnType;
			this.parameterList_ = parameterList;

			if(rmiNamespace == null) {
				rmiNamespace = "";
			}
			this.rmiNamespace_ = rmiNamespace.Trim();

			if(rmiClass == null) {
				rmiClass = "";
			}
			this.rmiClass_ = rmiClass.Trim();

			if(rmiMethodName == null) {
				rmiMethodName = "";
			}
			this.rmiMethodName_ = rmiMethodName.Trim();

			if(this.returnType_ == null) {
				throw new ArgumentNullException("Return Type cannot be null.");
			}
		}

		public string RmiNamespace {
			get {
				return rmiNamespace_;
			}
		}
		public string RmiClass {
			get {
				return rmiClass_;
			}
		}

		public string RmiMethodName {
			get {
				return rmiMethodName_;
			}
		}
		public Type ReturnType {
			get {
				return returnType_;
			}
		}

		public List<IRmiParameter> Parameters {
			get {
				return parameterList_;
			}
		}
		public string FullyQualifiedClassName {
			get {
				StringBuilder builder = new StringBuilder();
				builder.Append(rmiNamespace_);
				builder.Append('.');
				builder.Append(rmiClass_);
				return builder.ToString();
			}
		}
		/// <summary>
		/// Namespace "A", class "B" and method "C" give "A.B.C"; an empty namespace gives ".B.C".
		/// </summary>
		public string FullyQualifiedMethodName {
			get {
				StringBuilder builder = new StringBuilder();
				builder.Append(rmiNamespace_);
				builder.Append('.');
				builder.Append(rmiClass_);
				builder.Append('.');
				builder.Append(rmiMethodName_);
				return builder.ToString();
			}
		}

		/// <summary>
		/// Only the three trimmed names are compared, so calls differing just in return type or
		/// parameters are equal.
		/// </summary>
		public override bool Equals(Object obj) {
			if(!(obj is RmiCall)){
				return false;
			}

			RmiCall other = (RmiCall) obj;
			return rmiNamespace_.Equals(other.RmiNamespace)
			&& rmiMethodName_.Equals(other.RmiMethodName)
			&& rmiClass_.Equals(other.RmiClass);
		}
		/// <summary>
		/// Uses the same three names that Equals compares, so equal calls always get equal hash
		/// codes.
		/// </summary>
		public override int GetHashCode()  {
			return 29 + rmiClass_.GetHashCode() * 17
			+ rmiMethodName_.GetHashCode() * 17
			+ rmiNamespace_.GetHashCode()* 17;
		}
	}
}
