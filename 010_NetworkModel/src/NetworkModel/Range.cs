/*
 * RangeFactory looks up the value range of one property of one part in a SQL Server Compact
 * database. It uses a single prepared, parameterised command and caches one Range per range type
 * for the factory's lifetime. Range holds the trimmed minimum and maximum as strings, a
 * description, and a flag for conversion to user units. The minimum and maximum stay text, so
 * parsing them is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel {
    internal class RangeFactory {
        private string languageCode_;
        private SqlCeCommand getRangeCommand_;
        private SqlCeDataReader dataReader_;
        /// <summary>
        /// Keyed by range type. The first Range built for a type is returned for every later lookup
        /// that resolves to that type.
        /// </summary>
        private Dictionary<int, Range> rangeHash_;

        public RangeFactory(SqlCeConnection dbConnection, string languageCode) {
            languageCode_ = languageCode;
            getRangeCommand_ = SetupGetRangeTypeCommand(dbConnection);
            rangeHash_ = new Dictionary<int, Range>();
        }

        public IRange GetRange(string partNum, string propNum) {
            getRangeCommand_.Parameters["@partNum"].Value = partNum;
            getRangeCommand_.Parameters["@propNum"].Value = propNum;
            // The command and reader are shared fields, so one GetRange call must finish before
            // the next one starts.
            dataReader_ = getRangeCommand_.ExecuteReader();
            string min = "";
            string max = "";
            string desc = "";
            Int32 rType = 0;
            Boolean convert = false;
            Range newRange = null;
            // Only the first row is read. Column indexes follow the SELECT list: 2 RangeType, 3
            // MinValue, 4 MaxValue, 5 Description, 6 ConvertToUserUnits.
            if (dataReader_.Read()) {
                // A NULL RangeType leaves rType at 0, which is then used as the cache key like any
                // other value.
                if (!dataReader_.IsDBNull(2)) {
                    rType = dataReader_.GetInt32(2);
                }
                // On a hit, the reader is closed and the cached instance is returned. The min, max
                // and description come from the RangeTypes row for this type, so they match the
                // cached ones.
                if (rangeHash_.ContainsKey(rType)) {
                    dataReader_.Close();
                    return rangeHash_[rType];
                }
                else {
                    if (!dataReader_.IsDBNull(3)) {
                        min = dataReader_.GetString(3);
                    }
                    if (!dataReader_.IsDBNull(4)) {
                        max = dataReader_.GetString(4);
                    }
                    if (!dataReader_.IsDBNull(5)) {
                        desc = dataReader_.GetString(5);
                    }
                    if (!dataReader_.IsDBNull(6)) {
                        convert = dataReader_.GetBoolean(6);
                    }
                    // NULL text columns become empty strings and a NULL flag becomes false before
                    // the Range is built and cached.
                    newRange = new Range(rType, min, max, desc, convert);
                    dataReader_.Close();
                    rangeHash_.Add(rType, newRange);
                    return newRange;
                }
            }
            else {
                // No matching part and property, or no joined range type, gives null.
                return null;
            }
        }

        private SqlCeCommand SetupGetRangeTypeCommand(System.Data.SqlServerCe.SqlCeConnection dbConnection) {
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = dbConnection;
            cmd.CommandText = "SELECT PartProperties.PartNum, PartProperties.PropNum,\r\n                PartProperties.RangeType, RangeTypes.MinValue,\r\n                RangeTypes.MaxValue, RangeTypes.Description, RangeTypes.ConvertToUserUnits\r\n                FROM PartProperties\r\n                JOIN RangeTypes ON PartProperties.RangeType = RangeTypes.RangeType\r\n                WHERE PartProperties.Partnum = @partNum AND PartProperties.PropNum = @propNum";
            // Both parameters are NVarChar(50). Prepare compiles the command once, so each
            // GetRange only rebinds the values.
            cmd.Parameters.Add(new SqlCeParameter("@partNum", SqlDbType.NVarChar, 50));
            cmd.Parameters.Add(new SqlCeParameter("@propNum", SqlDbType.NVarChar, 50));
            cmd.Prepare();
            return cmd;
        }
    }

    internal class Range : IRange {
        private string min_;
        private string max_;
        private string description_;
        private Boolean convertToUserUnits_;
        private Int32 rangeType_;

        /// <summary>
        /// A null min, max or description becomes an empty string, and all three are trimmed.
        /// </summary>
        public Range(Int32 rangeType, string min, string max, string description, Boolean convertToUserUnits) {
            if (min == null) {
                min = "";
            }
            min_ = min.Trim();
            if (max == null) {
                max = "";
            }
            max_ = max.Trim();
            if (description == null) {
                description = "";
            }
            description_ = description.Trim();
            rangeType_ = rangeType;
            convertToUserUnits_ = convertToUserUnits;
        }

        public string Min {
            get { return min_; }
        }

        public string Max {
            get { return max_; }
        }

        public string Description {
            get { return description_; }
        }

        public Boolean ConvertToUserUnits {
            get { return convertToUserUnits_; }
        }

        public override bool Equals(object obj) {
            if ((obj is Range) == false) {
                return false;
            }

            Range compareRange = (Range)obj;
            return (obj is Range && (rangeType_ == compareRange.rangeType_) && min_.Equals(compareRange.Min) && max_.Equals(compareRange.Max) && description_.Equals(compareRange.Description) && convertToUserUnits_.Equals(compareRange.ConvertToUserUnits));
        }

        /// <summary>
        /// Hashes only the range type, which Equals also compares, so equal ranges share a hash.
        /// </summary>
        public override int GetHashCode() {
            int hash = 29;
            hash += rangeType_.GetHashCode() * 17;
            return hash;
        }
    }
}
