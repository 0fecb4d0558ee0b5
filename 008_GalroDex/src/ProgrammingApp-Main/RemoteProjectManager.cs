/*
 * Exposes the project's controller resources and device manager as a MarshalByRefObject, so remote
 * clients work through a proxy to this single instance. The constructor loads the resource list
 * for the application and builds a DeviceManager from the first resource's config-files directory.
 * Any failure there is swallowed and leaves deviceManager_ null, which callers detect through
 * GetDeviceManager. The lookups walk the resource list by resource or configuration name.
 * ConfigurationUpdated clears the remote-change flag and then reloads the device manager's
 * configuration from that same first resource's directory.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ADELib;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using Ixbeza.IEC61131.RemoteProject;
 
namespace GalroDex
{
    //
    // The remote project manager.
    //--------------------------------------------------------------------------
    public class RemoteProjectManager : MarshalByRefObject, IRemoteProjectManager
    {
        //
        // Contructor.
        //----------------------------------------------------------------------
        public RemoteProjectManager(ADELib.Application app, bool isExpress)
        {
            application_ = app;
            isExpress_ = isExpress;
            
            try
            {
                controllerResources_ = ControllerResourceFactory.GetControllerResources(application_);
                // An empty resource list makes this index throw, and the catch below then leaves
                // deviceManager_ null.
                deviceManager_ = new DeviceManager(app, controllerResources_[0].ConfigFilesDirectory);
            }
            catch
            { }
        }

        
        //
        // Gets the resource mappings.
        //----------------------------------------------------------------------
        public IEnumerator<IControllerResource> GetResourceMappings
        {
            get { return controllerResources_.GetEnumerator(); }
        }

        
        //
        // Gets the specified resource.
        //----------------------------------------------------------------------
        internal ControllerResource GetResource(string resourceName)
        {
            // Returns the first match using string.Equals, which is ordinal and case-sensitive, or
            // null when nothing matches. Each element is cast to ControllerResource, so any other
            // IControllerResource type would throw InvalidCastException.
            foreach (ControllerResource cr in controllerResources_)
                if (cr.ResourceName.Equals(resourceName))
                    return cr;
            
            return null;
        }
        
        
        //
        // Gets the specified resource.
        //----------------------------------------------------------------------
        internal ControllerResource GetResourceByConfiguration(string configurationName)
        {
            // Same first-match, case-sensitive search as GetResource, but keyed on
            // ConfigurationName.
            foreach (ControllerResource cr in controllerResources_)
                if (cr.ConfigurationName.Equals(configurationName))
                    return cr;

            return null;
        }


        //
        // Gets the flag if remote server is an express editor.
        //----------------------------------------------------------------------
        public bool IsExpress()
        {
            return isExpress_;
        }

        
        public IDeviceManager DeviceManager
        {
            get { return deviceManager_; }
        }


        //
        // Gets the device manager.
        //----------------------------------------------------------------------
        internal DeviceManager GetDeviceManager()
        {
            return deviceManager_;
        }


        /// <summary>
        /// Ignores both arguments and returns the first resource.
        /// </summary>
        public IControllerResource GetResource(IPAddress address, string partNum)
        {
            return controllerResources_[0];
        }


        public override Object InitializeLifetimeService()
        {
            // A null lease means remoting never expires this object while it stays marshaled.
            return null;
        }

        
        public void SetClientMessageHandler(IClientMessageHandler handler)
        {
            deviceManager_.SetClientMessageHandler(handler);
        }

        
        public void ConfigurationUpdated()
        {
            try
            {
                // The flag is reset before the reload, so it stays false even when
                // UpdateConfiguration throws and the catch discards the error.
                RemoteServer.ChangedRemotely = false;
                deviceManager_.UpdateConfiguration(application_, controllerResources_[0].ConfigFilesDirectory);
            }
            catch
            { }
        }


        public void DisconnectFromClient()
	    {
            deviceManager_.EmptyClientList();
	    }

        
        //
        // Members:.
        //----------------------------------------------------------------------
        private ADELib.Application application_;
        private bool isExpress_;
        private List<IControllerResource> controllerResources_;
        private DeviceManager deviceManager_;
    }
}
