namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// A class that contains a list of string constants that are
    /// used when we need to do a Regex.Replace in our XPath
    /// statements when substituting values.
    /// </summary>
    public static class XPathSubstitutions
    {
        private const string nodeNumber_ = "__sub__NodeNum";

        /// <summary>
        /// XPath substitution for node number.
        /// </summary>
        public static string NodeNumber
        {
            get { return XPathSubstitutions.nodeNumber_; }
        }
    }
}
