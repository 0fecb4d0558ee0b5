/*
 * A read-only record of a variable's position, name and description, fixed at construction and
 * exposed only through getters.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
    public class VariablePosition
    {
        private int position_;
        private string name_;
        private string description_;

        public VariablePosition(int position, string name, string description)
        {
            position_ = position;
            name_ = name;
            description_ = description;
        }

        public int Position
        {
            get
            {
                return position_;
            }
        }

        public string Name
        {
            get
            {
                return name_;
            }
        }

        public string Description
        {
            get
            {
                return description_;
            }
        }
    }
}
