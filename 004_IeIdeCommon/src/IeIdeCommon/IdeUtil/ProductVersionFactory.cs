/*
 * Returns ProductVersion instances cached by their exact string, falling back to the oldest
 * supported firmware version for null or empty input.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.IdeUtil
{
    public static class ProductVersionFactory
    {
        static public ProductVersion GetProductVersion(string version)
		{
			if (version == null)
			{
                return oldestSupported_;
			}
            if ("".Equals(version))
            {
                return oldestSupported_;
            }
			// Keys are raw strings, so "1.0" and "1.0.0" get separate entries; unparseable input
			// throws before anything is cached.
			if (!versionHash_.ContainsKey(version))
			{
                versionHash_.Add(version, new ProductVersion(version));
			}
			return versionHash_[version];
		}
        
		static public Dictionary<string, ProductVersion> versionHash_ = new Dictionary<string, ProductVersion>();
        static public ProductVersion oldestSupported_ = new ProductVersion(VersionNumbers.Firmware.OldestSupported);

    }
}
