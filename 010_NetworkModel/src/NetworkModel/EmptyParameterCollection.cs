/*
 * Stands in for a choice collection with no choices: GetComboList returns a new empty list on
 * every call, and AddComboValue discards its argument.
 */
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel {
    internal class EmptyParameterCollection : ParameterChoiceCollection {
        public EmptyParameterCollection()
            : base() {
        }        

        public override List<ParameterComboValue> GetComboList() {
            return new List<ParameterComboValue>();
        }

        public override void AddComboValue(ParameterComboValue val) {
        }

    }
}
