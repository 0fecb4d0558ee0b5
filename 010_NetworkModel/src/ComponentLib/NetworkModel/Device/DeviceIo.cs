/*
 * Holds the I/O configuration of one device: digital and analog I/O blocks, Modbus data blocks, up
 * to one input, one output and one config Eip assembly instance, LEDs, server assembly instances,
 * Modbus server blocks, a task name and timeout data. Callers fill it through AddIo, AddDataBlock,
 * AddAssembly and AddLeds, then read it back through the Find and Get methods, which hand out
 * enumerators over snapshot lists. BuildDIOSubscriptionList flattens the digital blocks into
 * id/mask arrays. NetworkIo must be set before AddAssembly, and EipIoGroup keeps the assemblies'
 * group names in step whenever it changes. Equals compares scalar fields directly and the
 * collections as sets, in both directions.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class DeviceIo
    {
        /// <summary>
        /// Created on the first AddBlockToHash call. The key combines id, direction and analog
        /// flag, so one id can appear once for each direction/analog pair, and a repeated pair
        /// makes Dictionary.Add throw.
        /// </summary>
        Dictionary<DeviceIoBlockKey, IDeviceIoBlock> ioHash_;
        /// <summary>
        /// Created on the first AddDataBlock call. Its keys always carry analog = true, so a block
        /// is identified by its id and input direction alone.
        /// </summary>
        Dictionary<DeviceIoBlockKey, ModbusDataBlock> dataBlockHash_;
        /// <summary>
        /// Each of the three assembly slots holds at most one instance; AddAssembly replaces it and
        /// RemoveAssembly clears it.
        /// </summary>
        EipAssemblyInstance inputAssemblyInstance_;
        EipAssemblyInstance outputAssemblyInstance_;
        EipAssemblyInstance configAssemblyInstance_;
        /// <summary>
        /// Keyed by each LED's own mask. Each AddLeds call replaces the whole table rather than
        /// adding to it.
        /// </summary>
        Dictionary<ulong, DeviceLed> ledHash_;
        /// <summary>
        /// ledMask_ and ledId_ hold the values from the most recent AddLeds call, and Equals
        /// compares them.
        /// </summary>
        ulong ledMask_;
        ulong ledId_;
        DeviceNetworkIo networkIo_;
        string eipIoGroup_;
        DeviceIoType deviceType_;
        /// <summary>
        /// These three lists start non-null, and their setters keep them non-null, so HasIo and
        /// Equals can read them without null checks.
        /// </summary>
        List<ConfiguredIoBlock> configureOnlyBlock_ = new List<ConfiguredIoBlock>();
        List<int> serverInstances_ = new List<int>();
        List<ModbusServerBlock> modbusServerBlocks_ = new List<ModbusServerBlock>();
        protected string timeoutData_;

        /// <summary>
        /// Defaults to true until the ModbusRetainInputs setter changes it.
        /// </summary>
        protected bool modbusRetainInputs_ = true;
        /// <summary>
        /// The Task setter never stores null, so this is empty or a trimmed string.
        /// </summary>
        string taskName_ = "";
        protected DeviceNode node_; //=null

        /// <summary>
        /// In HasIo, None always means there is no I/O, while Eip and Modbus count as having I/O
        /// even when no blocks have been added.
        /// </summary>
        public enum DeviceIoType
        {
            CPU, Modbus, Eip, ModbusServer, EipServer, Module, MLink, None
        };

        /// <summary>
        /// Returns true if the device has any inputs/outputs.  Return false if the DeviceIoType has not been set,
        /// or has been set to DeviceIoType.None.
        /// </summary>
        /// <returns>bool true if device has inputs/outputs, false if it doesn't</returns>
        public bool HasIo()
        {
            // None wins even if blocks were added to this instance.
            if (deviceType_ == DeviceIoType.None)
            {
                return false;
            }
            // Only the I/O block table is checked here. Modbus data blocks and Eip assemblies do
            // not count towards this test.
            bool hasRealioBlocks = ioHash_ != null && ioHash_.Count != 0;
            //if a none of the default io blocks are set, check if it has inputs/outputs from other sources
            if (hasRealioBlocks
                || serverInstances_.Count > 0
                || modbusServerBlocks_.Count > 0
                || (deviceType_ == DeviceIoType.Eip ||
                    deviceType_ == DeviceIoType.Modbus))
            {
                return true;
            }
            return false;
        }

        internal void SetDeviceNode(DeviceNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("DeviceNode cannot be null");
            }
            node_ = node;
        }

        public List<int> ServerAssemblyInstances
        {
            set
            {
                // A non-null list is stored by reference, so later changes the caller makes to
                // that list show up here. A null clears the current list in place, so the getter
                // never returns null.
                if (value != null)
                {
                    serverInstances_ = value;
                }
                else
                {
                    serverInstances_.Clear();
                }
            }
            get
            {
                return serverInstances_;
            }
        }

        public List<ModbusServerBlock> ModbusServerBlocks
        {
            set
            {
                // Same rule as ServerAssemblyInstances: a non-null list is kept by reference, and
                // null empties the current list instead of storing null.
                if (value != null)
                {
                    modbusServerBlocks_ = value;
                }
                else
                {
                    modbusServerBlocks_.Clear();
                }
            }
            get
            {
                return modbusServerBlocks_;
            }
        }
        public DeviceIo(DeviceIoType deviceType)
        {
            deviceType_ = deviceType;
        }
        public DeviceIoType IoType
        {
            get
            {
                return deviceType_;
            }
        }

        public string Task
        {
            get
            {
                return taskName_;
            }
            set
            {
                // Trims whitespace before storing, so "  Main " is stored as "Main". A null is
                // stored as an empty string.
                if (value != null)
                {
                    taskName_ = value.Trim();
                }
                else
                {
                    taskName_ = "";
                }
            }
        }


        public bool HasDataBlocks()
        {
            return dataBlockHash_ != null && dataBlockHash_.Count > 0;
        }

        public bool HasAssemblyInstances()
        {
            // True as soon as any one of the three assembly slots is filled.
            return inputAssemblyInstance_ != null || outputAssemblyInstance_ != null || configAssemblyInstance_ != null;
        }

        public ulong LedId
        {
            get
            {
                return ledId_;
            }
        }
        public ulong LedMask
        {
            get
            {
                return ledMask_;
            }
        }

        public DeviceNetworkIo NetworkIo
        {
            set
            {
                networkIo_ = value;
            }
            get
            {
                return networkIo_;
            }
        }

        public string EipIoGroup
        {
            get
            {
                return eipIoGroup_;
            }
            set
            {
                // Pushes the new group name into any existing assemblies. For example, group "3"
                // gives the input assembly "i3" and the output assembly "o3", while the config
                // assembly always gets an empty name. AddAssembly applies the same rule to later
                // assemblies, so this setter may be called before or after AddAssembly.
                eipIoGroup_ = value;
                if (inputAssemblyInstance_ != null)
                {
                    inputAssemblyInstance_.IoGroup = "i" + eipIoGroup_;
                }
                if (outputAssemblyInstance_ != null)
                {
                    outputAssemblyInstance_.IoGroup = "o" + eipIoGroup_;
                }
                if (configAssemblyInstance_ != null)
                {
                    //config should not have the "i" or "o"
                    configAssemblyInstance_.IoGroup = "";
                }
            }
        }
        public EipAssemblyInstance InputAssembly
        {
            get
            {
                return inputAssemblyInstance_;
            }
        }

        public EipAssemblyInstance OutputAssembly
        {
            get
            {
                return outputAssemblyInstance_;
            }
        }

        public EipAssemblyInstance ConfigAssembly
        {
            get
            {
                return configAssemblyInstance_;
            }
        }
        /// <summary>
        /// Add an led to this hardware element.
        /// </summary>
        /// <param name="id">LED Id.</param>
        /// <param name="mask">LED Mask.</param>
        /// <param name="ledIterator">Iterator that iterates through ILeds.</param>
        public void AddLeds(ulong id, ulong mask, IEnumerator<ILed> ledIterator)
        {
            // Discards any LEDs from an earlier call. Every LED gets the group id passed here, and
            // the iterator is read to its end without being reset.
            ledHash_ = new Dictionary<ulong, DeviceLed>();
            ledId_ = id;
            ledMask_ = mask;
            while (ledIterator.MoveNext())
            {
                DeviceLed led = new DeviceLed(id, ledIterator.Current);
                // LEDs with mask 0 are left out of the table and so can never be found by FindLed.
                // Two LEDs with the same non-zero mask make Dictionary.Add throw.
                if (ledIterator.Current.Mask > 0)
                {
                    ledHash_.Add(ledIterator.Current.Mask, led);
                }
            }
        }
        /// <summary>
        /// Iterator that iterates all leds in this device element.
        /// </summary>
        /// <returns>Iterator that iterates all leds in this device element.</returns>
        public IEnumerator<DeviceLed> GetLeds()
        {
            // Copies the values into a new list, so changing the LED table after this call does
            // not disturb an enumerator already handed out. The order follows the dictionary's
            // enumeration order.
            List<DeviceLed> retVal = new List<DeviceLed>();
            if (ledHash_ != null && ledHash_.Count > 0)
            {
                foreach (KeyValuePair<ulong, DeviceLed> item in ledHash_)
                {
                    retVal.Add(item.Value);
                }
            }
            return retVal.GetEnumerator();
        }
        /// <summary>
        /// Returns an iterator that iterates all device io block objects in this device.
        /// These are I/O that are on the workspace.
        /// </summary>
        /// <returns>Iterator of DeviceIoBlock objects.</returns>
        public IEnumerator<DeviceIoBlock> GetIOBlocks()
        {
            List<DeviceIoBlock> retVal = new List<DeviceIoBlock>();
            if (ioHash_ != null && ioHash_.Count > 0)
            {
                foreach (KeyValuePair<DeviceIoBlockKey, IDeviceIoBlock> item in ioHash_)
                {
                    // Only entries whose runtime type is DeviceIoBlock are returned; any other
                    // IDeviceIoBlock in the table is skipped.
                    if (item.Value is DeviceIoBlock)
                    {
                        retVal.Add((DeviceIoBlock)item.Value);
                    }
                }
            }
            return retVal.GetEnumerator();
        }
        /// <summary>
        /// Get lists of DeviceIoBlocks that are discrete I/O.
        /// </summary>
        /// <param name="inputList">List of DeviceIoBlocks that are inputs.</param>
        /// <param name="outputList">List of DeviceIoBlocks that are outputs.</param>
        protected void GetDigitalIOBlocks(out List<DeviceIoBlock> inputList, out List<DeviceIoBlock> outputList)
        {
            // Both lists are always created, even when no blocks exist, so callers get empty lists
            // and never null.
            inputList = new List<DeviceIoBlock>();
            outputList = new List<DeviceIoBlock>();
            if (ioHash_ != null && ioHash_.Count > 0)
            {
                foreach (KeyValuePair<DeviceIoBlockKey, IDeviceIoBlock> item in ioHash_)
                {
                    // Analog blocks are left out, and the rest are split by IsInput. IoDescription
                    // is safe to read because AddBlockToHash stores only blocks that have one.
                    if (item.Value is DeviceIoBlock && !((DeviceIoBlock)item.Value).IoDescription.Analog)
                    {
                        if (((DeviceIoBlock)item.Value).IsInput)
                        {
                            inputList.Add((DeviceIoBlock)item.Value);
                        }
                        else
                        {
                            outputList.Add((DeviceIoBlock)item.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an iterator that iterates all EIP assembly objects in this device.
        /// </summary>
        /// <returns>Iterator of EipAssemblyInstance objects.</returns>
        public IEnumerator<EipAssemblyInstance> GetAssemblyInstances()
        {
            // Returns the filled slots in a fixed order: input, then output, then config.
            List<EipAssemblyInstance> retVal = new List<EipAssemblyInstance>();
            if (inputAssemblyInstance_ != null)
            {
                retVal.Add(inputAssemblyInstance_);
            }
            if (outputAssemblyInstance_ != null)
            {
                retVal.Add(outputAssemblyInstance_);
            }
            if (configAssemblyInstance_ != null)
            {
                retVal.Add(configAssemblyInstance_);
            }
            return retVal.GetEnumerator();
        }

        /// <summary>
        /// Returns an iterator that iterates all Modbus data block objects in this device.
        /// </summary>
        /// <returns>Iterator of ModbusDataBlock objects.</returns>
        public IEnumerator<ModbusDataBlock> GetDataBlocks()
        {
            List<ModbusDataBlock> retVal = new List<ModbusDataBlock>();
            if (dataBlockHash_ != null && dataBlockHash_.Count > 0)
            {
                foreach (KeyValuePair<DeviceIoBlockKey, ModbusDataBlock> item in dataBlockHash_)
                {
                    // Null values are skipped, so the result can be shorter than the table.
                    if (item.Value != null)
                    {
                        retVal.Add(item.Value);
                    }
                }
            }
            return retVal.GetEnumerator();
        }
        /// <summary>
        /// Add an IO to this device instance.
        /// </summary>
        /// <param name="id">IO Id.</param>
        /// <param name="mask">IO Mask.</param>
        /// <param name="io">IO info for this I/O block.</param>
        public void AddIo(ulong id, ulong mask, IPartIoBlock io, bool input)
        {
            // Digital overload: builds a block from the part's I/O description, its direction, id
            // and mask.
            AddBlockToHash(new DeviceIoBlock(io, input, id, mask));
        }

        /// <summary>
        /// Add an analog IO to this device instance.
        /// </summary>
        /// <param name="id">IO Id.</param>
        /// <param name="mask">IO Mask.</param>
        /// <param name="input">Whether or not this IO is input.</param>
        /// <param name="min">Minimum value for this IO.</param>
        /// <param name="max">Maximum value for this IO.</param>
        public void AddIo(ulong id, ulong mask, IPartIoBlock io, bool input, double min, double max)
        {
            // Analog overload: also passes the min/max range to the block.
            AddBlockToHash(new DeviceIoBlock(io, input, id, min, max, mask));
        }
        public void AddIo(ulong id, ulong mask, bool input)
        {
            // Builds a block from only its direction, id and mask. It is stored only if the block
            // ends up with an IoDescription.
            AddBlockToHash(new DeviceIoBlock(input, id, mask));
        }
        public void AddConfigOnlyBlock(ConfiguredIoBlock block)
        {
            // Kept apart from the keyed I/O table, so these blocks are not counted by HasIo and
            // not compared by Equals.
            configureOnlyBlock_.Add(block);
        }
        public IEnumerator<ConfiguredIoBlock> GetConfigureOnlyBlocks()
        {
            return configureOnlyBlock_.GetEnumerator();
        }
        private void AddBlockToHash(DeviceIoBlock block)
        {
            // The table is created even if this block is then rejected for lacking an
            // IoDescription, which makes HasIo's null check and count check differ.
            if (ioHash_ == null)
            {
                ioHash_ = new Dictionary<DeviceIoBlockKey, IDeviceIoBlock>();
            }
            // A block with no IoDescription is dropped silently, with no error. Otherwise its key
            // is built from Id, IsInput and IoDescription.Analog.
            if (block.IoDescription != null)
            {
                DeviceIoBlockKey key = new DeviceIoBlockKey(block.Id, block.IsInput, block.IoDescription.Analog);
                ioHash_.Add(key, block);
            }
        }
        public DeviceLed FindLed(ulong id, ulong mask)
        {
            // Looks the LED up in the mask-keyed table. Returns null when AddLeds has not run or
            // when no LED has that mask.
            if (ledHash_ != null && ledHash_.ContainsKey(mask))
            {
                return ledHash_[mask];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Find an IO block with the given id, mask and mode.
        /// </summary>
        /// <param name="id">IO Id</param>
        /// <param name="input">Input or Output</param>
        /// <param name="analog">Digital or Analog</param>
        /// <returns>IDeviceIoBlock object or null if block could not be found.</returns>
        public IDeviceIoBlock FindIo(ulong id, bool input, bool analog)
        {
            // Builds the key the same way AddBlockToHash does, so the analog argument must match
            // the stored block's IoDescription.Analog, or the lookup returns null.
            DeviceIoBlockKey key = new DeviceIoBlockKey(id, input, analog);
            if (ioHash_ != null && ioHash_.ContainsKey(key))
            {
                return ioHash_[key];
            }
            return null;
        }
        public EipAssemblyInstance AddAssembly(string assemblyType)
        {
            // The assembly type is matched by plain string equality against the
            // NetworkModelStrings constants. NetworkIo must already be set, since its Id is read
            // here.
            if (assemblyType == NetworkModelStrings.Input)
            {
                inputAssemblyInstance_ = new EipAssemblyInstance(networkIo_.Id, assemblyType);
                // The input and output group names get an "i" or "o" prefix in front of the
                // current EipIoGroup. A null group gives just "i" or "o".
                inputAssemblyInstance_.IoGroup = "i" + eipIoGroup_;
                return inputAssemblyInstance_;
            }
            if (assemblyType == NetworkModelStrings.Output)
            {
                outputAssemblyInstance_ = new EipAssemblyInstance(networkIo_.Id, assemblyType);
                outputAssemblyInstance_.IoGroup = "o" + eipIoGroup_;
                return outputAssemblyInstance_;
            }
            if (assemblyType == NetworkModelStrings.Config)
            {
                configAssemblyInstance_ = new EipAssemblyInstance(networkIo_.Id, assemblyType);
                //config should not have the "i" or "o"
                configAssemblyInstance_.IoGroup = "";
                return configAssemblyInstance_;
            }
            // An unknown assembly type creates nothing and returns null.
            return null;
        }
        public void RemoveAssembly(string assemblyType)
        {
            // Clears the matching slot. An unknown type is ignored.
            if (assemblyType == NetworkModelStrings.Input)
            {
                inputAssemblyInstance_ = null;
                return;
            }
            if (assemblyType == NetworkModelStrings.Output)
            {
                outputAssemblyInstance_ = null;
                return;
            }
            if (assemblyType == NetworkModelStrings.Config)
            {
                configAssemblyInstance_ = null;
                return;
            }
        }
        public void AddDataBlock(ModbusDataBlock block)
        {
            // The key always uses analog = true, so two blocks with the same id and the same
            // FunctionCode.Input make Dictionary.Add throw.
            DeviceIoBlockKey key = new DeviceIoBlockKey(block.Id, block.FunctionCode.Input, true);
            if (dataBlockHash_ == null)
            {
                dataBlockHash_ = new Dictionary<DeviceIoBlockKey, ModbusDataBlock>();
            }  
            dataBlockHash_.Add(key, block);
        }
        public void RemoveDataBlock(ulong id, bool isInput)
        {
            // Must match the key shape used by AddDataBlock. This requires AddDataBlock to have
            // run at least once, because the table is created there. Removing a key that is not
            // present does nothing.
            DeviceIoBlockKey key = new DeviceIoBlockKey(id, isInput, true);
            dataBlockHash_.Remove(key);
        }

        public string TimeoutData
        {
            get
            {
                return timeoutData_;
            }
            set
            {
                timeoutData_ = value;
            }
        }

        /// <summary>
        /// Replaces both caller arrays with 2 x N arrays: row 0 holds ids and row 1 holds masks,
        /// one column per digital block. For example, digital inputs (id 5, mask 1) and (id 6, mask
        /// 4) give inputs = {{5, 6}, {1, 4}}. With no digital blocks, both arrays are 2 x 0.
        /// </summary>
        public void BuildDIOSubscriptionList(ref ulong[,] inputs, ref ulong[,] outputs)
        {
            List<DeviceIoBlock> inputList, outputList;
            GetDigitalIOBlocks(out inputList, out outputList);
            inputs = new ulong[2, inputList.Count];
            SetupArray(inputs, inputList.GetEnumerator());
            outputs = new ulong[2, outputList.Count];
            SetupArray(outputs, outputList.GetEnumerator());

        }
        private void SetupArray(ulong[,] arr, IEnumerator<DeviceIoBlock> iterator)
        {
            // Fills columns in iterator order. The array must have at least as many columns as the
            // iterator yields items, which BuildDIOSubscriptionList ensures by sizing from the
            // same list.
            int count = 0;
            while (iterator.MoveNext())
            {
                arr[0, count] = iterator.Current.Id;
                arr[1, count] = iterator.Current.Mask;
                count++;
            }
        }

        public bool ModbusRetainInputs
        {
            get
            {
                return modbusRetainInputs_;
            }
            set
            {
                modbusRetainInputs_ = value;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            bool equals = true;
            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a plain DeviceIo. deviceType_ and the configure-only blocks are not compared.
            if (obj.GetType().Equals(GetType()))
            {
                DeviceIo o = (DeviceIo)obj;
                // The same pattern repeats for each reference field: null matches only null, and
                // otherwise the field's own Equals decides. A mismatch on null returns at once,
                // while other mismatches only clear the flag.
                if (timeoutData_ == null)
                {
                    if (o.TimeoutData != null)
                    {
                        return false;
                    }
                }
                else
                {
                    equals = equals && timeoutData_.Equals(o.TimeoutData);
                }

                if (taskName_ == null)
                {
                    if (o.Task != null)
                    {
                        return false;
                    }
                }
                else
                {
                    equals = equals && taskName_.Equals(o.Task);
                }

                if (eipIoGroup_ == null)
                {
                    if (o.EipIoGroup != null)
                    {
                        return false;
                    }
                }
                else
                {
                    equals = equals && eipIoGroup_.Equals(o.EipIoGroup);
                }

                if (networkIo_ == null)
                {
                    if (o.NetworkIo != null)
                    {
                        return false;
                    }
                }
                else
                {
                    equals = equals && networkIo_.Equals(o.NetworkIo);
                }

                if (inputAssemblyInstance_ == null)
                {
                    if (o.InputAssembly != null)
                    {
                        return false;
                    }
                }
                else
                {
                    equals = equals && inputAssemblyInstance_.Equals(o.InputAssembly);
                }

                if (outputAssemblyInstance_ == null)
                {
                    if (o.OutputAssembly != null)
                    {
                        return false;
                    }
                }
                else
                {
                    equals = equals && outputAssemblyInstance_.Equals(o.OutputAssembly);
                }

                if (configAssemblyInstance_ == null)
                {
                    if (o.ConfigAssembly != null)
                    {
                        return false;
                    }
                }
                else
                {
                    equals = equals && configAssemblyInstance_.Equals(o.ConfigAssembly);
                }

                equals = equals && ledMask_.Equals(o.LedMask) && ledId_.Equals(o.LedId) &&
                    modbusRetainInputs_.Equals(o.ModbusRetainInputs);
                // Server blocks and instances are compared by membership in both directions, so
                // order and repeats do not matter. For example, instances [1, 1, 2] and [2, 1]
                // compare equal.
                foreach (ModbusServerBlock block in modbusServerBlocks_)
                {
                    if (!o.ModbusServerBlocks.Contains(block))
                    {
                        equals = false;
                    }
                }
                foreach (int block in serverInstances_)
                {
                    if (!o.ServerAssemblyInstances.Contains(block))
                    {
                        equals = false;
                    }
                }
                foreach (ModbusServerBlock block in o.ModbusServerBlocks)
                {
                    if (!modbusServerBlocks_.Contains(block))
                    {
                        equals = false;
                    }
                }
                foreach (int block in o.ServerAssemblyInstances)
                {
                    if (!serverInstances_.Contains(block))
                    {
                        equals = false;
                    }
                }
                // The block, data-block and LED tables are compared by value only, ignoring keys.
                // A null table on one side fails as soon as the other side has any entry.
                IEnumerator<DeviceIoBlock> dioIter = o.GetIOBlocks();
                while (dioIter.MoveNext())
                {
                    if (ioHash_ == null || !ioHash_.ContainsValue(dioIter.Current))
                    {
                        equals = false;
                    }
                }
                IEnumerator<ModbusDataBlock> modbusIter = o.GetDataBlocks();
                while (modbusIter.MoveNext())
                {
                    if (dataBlockHash_ == null || !dataBlockHash_.ContainsValue(modbusIter.Current))
                    {
                        equals = false;
                    }
                }
                IEnumerator<DeviceLed> ledIter = o.GetLeds();
                while (ledIter.MoveNext())
                {
                    if (ledHash_ == null || !ledHash_.ContainsValue(ledIter.Current))
                    {
                        equals = false;
                    }
                }
                IEnumerator<DeviceIoBlock> ownDioIter = GetIOBlocks();
                while (ownDioIter.MoveNext())
                {
                    if (o.ioHash_ == null || !o.ioHash_.ContainsValue(ownDioIter.Current))
                    {
                        equals = false;
                    }
                }
                IEnumerator<ModbusDataBlock> ownModbusIter = GetDataBlocks();
                while (ownModbusIter.MoveNext())
                {
                    if (o.dataBlockHash_ == null || !o.dataBlockHash_.ContainsValue(ownModbusIter.Current))
                    {
                        equals = false;
                    }
                }
                IEnumerator<DeviceLed> ownLedIter = GetLeds();
                while (ownLedIter.MoveNext())
                {
                    if (o.ledHash_ == null || !o.ledHash_.ContainsValue(ownLedIter.Current))
                    {
                        equals = false;
                    }
                }
                return equals;
            }
            return false;
        }
        /// <summary>
        /// Composite dictionary key for the I/O and data-block tables. It is equal only when id,
        /// direction and analog flag all match.
        /// </summary>
        private class DeviceIoBlockKey
        {
            ulong id_;
            bool isInput_;
            bool analog_;
            public DeviceIoBlockKey(ulong id, bool isInput, bool analog)
            {
                id_ = id;
                isInput_ = isInput;
                analog_ = analog;
            }
            public override int GetHashCode()
            {
                int hash = 29;
                // Each part is weighted by 17 and added to 29. For example, id 5, input true,
                // analog false gives 29 + 5*17 + 1*17 + 0 = 131, since a small ulong hashes to its
                // own value and true hashes to 1.
                return hash + id_.GetHashCode() * 17 + isInput_.GetHashCode() * 17 + analog_.GetHashCode() * 17;
            }
            public override bool Equals(object obj)
            {
                return id_ == ((DeviceIoBlockKey)obj).id_ && isInput_ == ((DeviceIoBlockKey)obj).isInput_ && analog_ == ((DeviceIoBlockKey)obj).analog_;
            }
        }
    }
}
