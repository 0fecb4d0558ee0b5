/*
 * Holds one Modbus data block's settings, fixed at construction and exposed read-only.
 */
using System;

namespace Ixbeza.IEC61131.MelneNoProject
{
    // storage class to persist information of discovered Modbus RTU external devices
    public class ModbusDataBlockData
    {
        // ctor group
        public ModbusDataBlockData( string type, ushort size, ushort startAddress, string group, string function, string comment, ushort id )
        {
            // Arguments map by meaning, not position: size becomes NumberOfItems, and
            // startAddress, the third argument, becomes StartingAddress.
            type_ = type;
            size_ = size;
            group_ = group;
            startAddress_ = startAddress;
            function_ = function;
            comment_ = comment;
            // id is a ushort, so block identifiers range from 0 to 65535; size and startAddress
            // share that range.
            id_ = id;
        }

        // safe to expose read only access to our fields
        public string Function { get { return function_; } }
        public string Comment { get { return comment_; } }
        public ushort StartingAddress { get { return startAddress_;} }
        public string Type { get { return type_;} }
        public ushort NumberOfItems { get { return size_ ; } }
        public ushort Id { get { return id_; } }
        public string Group { get { return group_; } }
  
        private string type_;
        private ushort size_;
        private ushort startAddress_;
        private string group_;
        private string function_;
        private string comment_;
        private ushort id_;
    }
}
