/*
 * A named, ordered list of PropertyAvailability entries that grows through AddProperty.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
    class PropertyAvailabilityGroup
    {

        List<PropertyAvailability> propertyList_;
        string groupName_;

        public PropertyAvailabilityGroup(String groupName)
        {
            // A null name becomes empty, and surrounding whitespace is trimmed, so " Motor " and
            // "Motor" give the same GroupName and hash.
            if (groupName == null)
            {
                groupName = "";
            }

            groupName_ = groupName.Trim();

            propertyList_ = new List<PropertyAvailability>();
        }

        /// <summary>
        /// Returns the live list, so changes made by a caller show up in the group.
        /// </summary>
        public List<PropertyAvailability> PropertyList
        {
            get
            {
                return propertyList_;
            }
        }
        
        public void AddProperty(PropertyAvailability property)
        {
            propertyList_.Add(property);
        }

        public String GroupName
        {
            get { return groupName_; }
        }

        public override int GetHashCode()
        {
            return groupName_.GetHashCode();
        }
    }
}
