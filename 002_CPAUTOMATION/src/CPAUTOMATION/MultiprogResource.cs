/*
 * Adds a resource name to the inherited configuration name. The base constructor runs first, so a
 * null configuration name throws before the resource name is checked.
 */
namespace Ixbeza.IEC61131.Automation
{
    internal class MultiprogResource : MultiprogConfiguration
    {
        protected string resourceName_;

        public MultiprogResource(string resourceName, string configurationName)
            : base(configurationName)
        {
            if (resourceName == null) 
            { throw new System.ArgumentNullException(); }
            resourceName_ = resourceName.Trim();
        }

        public string ResourceName
        {
            get { return resourceName_; }
        }

        public void UpdateResource(string newName)
        {
            if (newName == null)
            { throw new System.ArgumentNullException(); }            
            // Stored as given, without trimming.
            resourceName_ = newName;
        }
    }
}
