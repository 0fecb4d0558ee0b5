/*
 * Looks up Mechatrolink node limits for each supported communication cycle, keyed by the strings
 * "0.5" to "4.0" in half steps. MechatrolinkNetworkLayoutManagerInit builds the table and must run
 * before either lookup, because the dictionary is null until then. Calling it again replaces the
 * table. A cycle string not in the table throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
    public static class MechatrolinkNetworkLayoutManager
    {
        private static Dictionary<string, MLinkCommCycleLimits> nodeLimitHash_;

        public static void MechatrolinkNetworkLayoutManagerInit()
        {
            nodeLimitHash_ = new Dictionary<string, MLinkCommCycleLimits>();
            // The arguments are the cycle, the node limit, then the node number limit, e.g. "1.5"
            // allows 11 nodes with node numbers up to 14.
            nodeLimitHash_.Add("0.5", new MLinkCommCycleLimits("0.5", 3, 3));
            nodeLimitHash_.Add("1.0", new MLinkCommCycleLimits("1.0", 8, 8));
            nodeLimitHash_.Add("1.5", new MLinkCommCycleLimits("1.5", 11, 14));
            nodeLimitHash_.Add("2.0", new MLinkCommCycleLimits("2.0", 14, 20));
            nodeLimitHash_.Add("2.5", new MLinkCommCycleLimits("2.5", 16, 21));
            nodeLimitHash_.Add("3.0", new MLinkCommCycleLimits("3.0", 18, 21));
            nodeLimitHash_.Add("3.5", new MLinkCommCycleLimits("3.5", 20, 21));
            nodeLimitHash_.Add("4.0", new MLinkCommCycleLimits("4.0", 21, 21));
        }

        public static int NodeLimits(String commCycle, int retries)
        {
            return nodeLimitHash_[commCycle].GetNodeLimits(retries);
        }

        public static int NodeNumberLimits(String commCycle)
        {
            return nodeLimitHash_[commCycle].NodeNumberLimits;
        }

        private class MLinkCommCycleLimits
        {
            int nodeNumberLimits_;
            int nodeLimits_;
            String commCycle_;
            public MLinkCommCycleLimits(String commCycle, int nodeLimits, int nodeNumberLimits)
            {
                nodeNumberLimits_ = nodeNumberLimits;
                nodeLimits_ = nodeLimits;
                commCycle_ = commCycle;
            }

            public String CommCycle
            {
                get { return commCycle_; }
            }

            public int GetNodeLimits(int retries)
            {
                // Zero or one retry gives the base limit. Each retry beyond one removes a node,
                // e.g. "2.0" with 3 retries gives 14 - 3 + 1 = 12.
                if (retries <= 1)
                {
                    return nodeLimits_;
                }
                else
                {
                    return (nodeLimits_ - retries + 1);
                }
            }

            public int NodeNumberLimits
            {
                get { return nodeNumberLimits_; }
            }
        }
    }
}
