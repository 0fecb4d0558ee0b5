/*
 * A named block size with value equality. Two blocks are equal when both name and size match. The
 * hash is built from the same two fields, so equal blocks hash alike, and neither field can change
 * after construction.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
    public class ModbusServerBlock
    {
        private int size_;

        private string name_;

        public ModbusServerBlock(string name, int size)
        {
            this.size_ = size;
            this.name_ = name;
        }

        public int Size
        {
            get
            {
                return this.size_;
            }
        }

        public string Name
        {
            get
            {
                return this.name_;
            }
        }

        public override bool Equals(object o)
        {
            if (o == null) return false;
            if (o is ModbusServerBlock == false) return false;
            ModbusServerBlock other = (ModbusServerBlock)o;
            return other.Name.Equals(this.name_) && other.Size.Equals(this.size_);
        }

        public override int GetHashCode()
        {
            return 29 + this.name_.GetHashCode() * 17 + this.size_.GetHashCode() * 17;
        }
    }
}
