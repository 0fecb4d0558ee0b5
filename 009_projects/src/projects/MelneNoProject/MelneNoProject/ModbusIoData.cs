/*
 * Holds one remote Modbus device: its IP address, 16-bit id, name, status variable, update
 * interval and comment, plus a list of data blocks that starts empty and grows through AddBlock.
 */
using System.Collections.Generic;
using System.Net;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class ModbusIoData
    {
        private IPAddress address_;
        private ushort id_;
        private ulong updateInterval_;
        private string name_;
        private string statusVar_;
        private string comment_;
        private List<ModbusDataBlockData> blockList_ = new List<ModbusDataBlockData>();
   
        public ModbusIoData(IPAddress address, ushort id, string name, string statusVariable,
            ulong updateInterval, string comment)
        {
            address_ = address;
            id_ = id;
            name_ = name;
            statusVar_ = statusVariable;
            updateInterval_ = updateInterval;
            comment_ = comment;
        }

        public IPAddress IpAddress
        {
            get { return address_; }
        }
        public string StatusVariable
        {
            get { return statusVar_; }
        }
        public ushort Id
        {
            get { return id_; }
        }
        public ulong UpdateInterval
        {
            get { return updateInterval_; }
        }
        public string Name
        {
            get { return name_; }
        }
        public string Comment
        {
            get { return comment_; }
        }
        /// <summary>
        /// Returns the live list, not a copy, so changes made through it affect this object.
        /// </summary>
        public List<ModbusDataBlockData> BlockList
        {
            get { return blockList_; }
        }
        /// <summary>
        /// Appends a new block built from the arguments in the order given; there is no duplicate
        /// or range check, so two calls with the same values add two blocks.
        /// </summary>
        public void AddBlock(string type, ushort size, ushort startAddress, string group, string function,
            string comment, ushort id)
        {
            blockList_.Add(new ModbusDataBlockData(type, size, startAddress, group, function, comment, id));
        }
    }
}
