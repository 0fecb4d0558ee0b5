namespace Ixbeza.IEC61131.MelneNoProject.Xml
{
    /// <summary>
    /// What are the xml tags for our Ethernet IP communications configuration
    /// file?
    /// </summary>
    public static class EipXmlTags
    {
        // node child is identical in Client and Server, simplify
        internal const string Node_Io                   = @"io";

        // root
        internal const string Node_EtherNetIP           = @"etherNetIPIO";

        // server and client nodes and nested (for client)
        internal const string Node_Client               = @"client";
        internal const string Node_Server               = @"server";

        public static class Client
        {
            // client tags
            internal const string TimeoutMultiplier     = @"timeoutMult";

            // nested follows
            internal const string Node_RemoteServer     = @"remoteServer";

            public static class RemoteServer
            { 
                // stuff in and under the remoteServer parent node
                internal const string Id                = @"id";
                internal const string IpAddress         = @"ipAddr";

                // "transport" nodes
                // table data all works with these node iterations, each node (less one), of the same type handles addressing the same entities,
                // (albeit in different ways)
                internal const string Node_Input        = @"input";
                internal const string Node_Output       = @"output";
                internal const string Node_Config       = @"config";
                internal const string Node_Ide          = @"ide";

                /// <summary>
                /// Assembly data section tags
                /// </summary>
                internal static class Assembly 
                {
                    internal const string Instance      = @"instance";
                    internal const string DataSize      = @"dataSz";
                    internal const string Rpi           = @"rpi";
                    internal const string Ownership     = @"ownership";
                    internal const string Priority      = @"priority";
                    internal const string ConnectionType= @"type";

                    // supporting run / idle
                    internal const string UseRunIdle    = @"useRunIdle";

                    // supporting optional data
                    internal const string Node_OptionalData= @"data";

                    internal static class OptionalData
                    {
                        // "byte" = type of data
                        internal const string Byte          = @"byte";
                    }
                }

                // tags for assembly data
                // the driver assumes a fixed number of params, and no repeating params!
                public static class AssemblyOptions
                {
                    public static class Ownership
                    {
                        public const string InputOnly   = @"inputOnly";
                        public const string ListenOnly  = @"listenOnly";
                        public const string Exclusive   = @"exclusive";
                        public const string Redundant   = @"redundant";
                    }
                    public static class Priority
                    {
                        public const string Low         = @"low";
                        public const string High        = @"high";
                        public const string Scheduled   = @"scheduled";
                        public const string Urgent      = @"urgent";
                    }
                    public static class ConnectionType
                    {
                        public const string Multicast   = @"multicast";
                        public const string PointToPoint= @"pointToPoint";
                    }
                }

                internal static class Ide
                {
                    internal const string Name          = @"name";
                    internal const string StatusVariable= @"statusVariable";
                    internal const string Group         = @"ideGroup";
                    internal const string Comment       = @"comment";
                }
            }
        }
        
        internal static class Server
        {
            // send / receive child parent node names
            internal const string Node_TargetToOriginator = @"t2o";
            internal const string Node_OriginatorToTarget = @"o2t";
        }
    }
}
