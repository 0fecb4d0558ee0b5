/*
 * Holds a configuration name, trimmed on construction. A null name passed to the constructor or to
 * UpdateConfiguration throws ArgumentNullException.
 */
using System.Windows.Forms;

namespace Ixbeza.IEC61131.Automation
{
    internal class MultiprogConfiguration
    {
        protected string configurationName_;

        public MultiprogConfiguration(string configurationName)
        {
            if (configurationName == null)
            { throw new System.ArgumentNullException(); }
            configurationName_ = configurationName.Trim();
        }

        public string ConfigurationName
        {
            get { return configurationName_; }
        }

        public void UpdateConfiguration(string newName)
        {
            if (newName == null)
            { throw new System.ArgumentNullException(); }            
            // Unlike the constructor, this stores the new name without trimming, so surrounding
            // spaces are kept.
            configurationName_ = newName;
        }
    }
}
