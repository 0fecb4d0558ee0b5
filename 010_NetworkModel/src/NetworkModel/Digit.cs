/*
 * Describes one bit field of a parameter: its start bit and length, the user levels needed to read
 * and write it, and a set of named choices. Choices can be looked up by their string key or by
 * their byte value. Both lookups return null when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel {
    internal class Digit : IDigit {
        private int digitId_;
        private int startBit_;
        private int length_;
        private int reqReadUserLvl_;
        private int reqWriteUserLvl_;
        private string name_;
        private string description_;

        private Dictionary<string, IDigitChoice> choiceHash_;

        /// <summary>
        /// A null name or description becomes an empty string, and both are trimmed. A null
        /// choiceHash throws only after the other fields are set, so no object is returned.
        /// </summary>
        public Digit(int digitId, int startBit, int length, string name, string description, Dictionary<string, IDigitChoice> choiceHash, int reqReadLvl, int reqWriteLvl) {
            digitId_ = digitId;
            startBit_ = startBit;
            length_ = length;
            reqReadUserLvl_ = reqReadLvl;
            reqWriteUserLvl_ = reqWriteLvl;
            if (name == null) {
                name = "";
            }
            name_ = name.Trim();
            if (description == null) {
                description = "";
            }
            description_ = description.Trim();
            // The dictionary is stored as given, not copied, so later changes by the caller show
            // through.
            choiceHash_ = choiceHash;
            if (choiceHash_ == null) {
                throw new ArgumentNullException("Digits Choice List Cannot Be NULL");
            }
        }

        /// <summary>
        /// A null key makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public IDigitChoice GetChoice(string val) {
            if (choiceHash_.ContainsKey(val) == true) {
                return choiceHash_[val];
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Builds a new list on each call, in the dictionary's enumeration order, so editing the
        /// list does not change the digit.
        /// </summary>
        public List<IDigitChoice> Choices {
            get {
                List<IDigitChoice> choices = new List<IDigitChoice>(choiceHash_.Count);
                foreach (IDigitChoice choice in choiceHash_.Values) {
                    choices.Add(choice);
                }
                return choices;
            }
        }

        /// <summary>
        /// Scans linearly and returns the first choice, in enumeration order, whose ChoiceValue
        /// equals val. Each value is cast to DigitChoice, so a choice of another IDigitChoice type
        /// throws InvalidCastException.
        /// </summary>
        public IDigitChoice GetChoice(byte val) {
            foreach(DigitChoice choice in this.choiceHash_.Values) {
                if (choice.ChoiceValue == val) {
                    return choice;
                }
            }
            return null;
        }

        public int DigitId {
            get {
                return digitId_;
            }
        }

        public int StartBit {
            get {
                return startBit_;
            }
        }

        public int Length {
            get {
                return length_;
            }
        }

        public string Name {
            get {
                return name_;
            }
        }

        public string Description {
            get {
                return description_;
            }
        }

        public int RequiredReadLevel {
            get {
                return reqReadUserLvl_;
            }
        }

        public int RequiredWriteLevel {
            get {
                return reqWriteUserLvl_;
            }
        }

        /// <summary>
        /// Equal counts plus a match for every key mean both digits hold the same keys with equal
        /// choices. The read and write levels are not compared.
        /// </summary>
        public override bool Equals(object obj) {
            if ((obj is Digit) == false) {
                return false;
            }
            Digit comparedInstance = (Digit)obj;
            if (choiceHash_.Count != comparedInstance.choiceHash_.Count) {
                return false;
            }
            foreach (KeyValuePair<string, IDigitChoice> choice in choiceHash_) {
                IDigitChoice compareChoice = comparedInstance.GetChoice(choice.Key);
                if (!choice.Value.Equals(compareChoice)) {
                    return false;
                }
            }
            return ((digitId_.Equals(comparedInstance.DigitId) && startBit_.Equals(comparedInstance.StartBit) && length_.Equals(comparedInstance.Length) && name_.Equals(comparedInstance.Name) && description_.Equals(comparedInstance.Description)));
        }

        public override int GetHashCode() {
            // Uses only the id and start bit, which Equals also checks, so equal digits share a
            // hash.
            return 29 + 17 * (digitId_.GetHashCode() + startBit_.GetHashCode());
        }
    }
}
