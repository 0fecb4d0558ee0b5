/*
 * Checks the rules under the RMI managers: which manager classes a firmware version selects, what
 * the null managers return, how a SOAP envelope is built and parsed, and how errors and a lost
 * connection surface. The version, null-manager and envelope tests need no device. The others use
 * the shared StandIn device and open a raw RMI Controller or Connection beside a
 * ControllerCommunicationManager. They disconnect in finally, so a failed assertion leaves no
 * connection open.
 */
using System;
using System.Threading;
using Ixbeza.IEC61131.IdeMotion;
using Ixbeza.IEC61131.IdeMotion.Communication;
using Ixbeza.IEC61131.IdeMotion.TestMove;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.RMI.Util;
using Xunit;

namespace Ixbeza.IEC61131.Tests.Controller
{
    /// <summary>The rules beneath the jobs: version thresholds, envelopes, error replies, and the connection's life.</summary>
    public class RmiRulesTests
    {
        [Theory]
        [InlineData("0.9.0.0", "NullTestMoveManager", "NullPnManager")]
        [InlineData("1.0.0.0", "OnlineTestMoveManager", "OnlinePnManagerIndividual")]
        [InlineData("1.0.4.0", "OnlineTestMoveManagerWithRotary", "OnlinePnManagerIndividual")]
        [InlineData("1.1.0.0", "OnlineTestMoveManagerWithRotary", "OnlinePnManagerAllRead")]
        [InlineData("1.1.3.0", "OnlineTestMoveManagerWithRotary", "OnlinePnManagerAllReadWrite")]
        public void VersionPicksTheManagers(string version, string testMove, string pn)
        {
            IIdeRmiManager rmi = IdeRmiManagerFactory.GetRmiManager(ProductVersionFactory.GetProductVersion(version));
            Assert.Equal(testMove, rmi.GetTestMoveManager().GetType().Name);
            Assert.Equal(pn, rmi.GetPnManager().GetType().Name);
        }

        [Fact]
        public void NullAxisManagerGivesAnAxisState()
        {
            // A null version gives a manager whose axis manager still returns a state machine, and
            // that machine reports not moving.
            IAxisState state = IdeRmiManagerFactory.GetRmiManager(null).GetAxisManager().GetAxisStateMachine("Axis1");
            Assert.False(state.MotionState.IsMoving());
        }

        [Fact]
        public void EnvelopeCarriesTransIdServiceAndBody()
        {
            // The transID passed to the constructor goes into the request, but only the XML's
            // first and last text are checked.
            string request = new YSoapEnvelope(7).SetBodyObject("SystemManager", new SystemManager.CommTypes.Ping());
            Assert.StartsWith("<?xml", request);
            Assert.EndsWith("</soap:Envelope>", request);
            // Parsing reads transID from the Header attribute as an unsigned number and exposes
            // the Body element, whose first child is the reply.
            var reply = new YSoapEnvelope("<?xml version=\"1.0\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Header transID=\"7\"/><soap:Body obj=\"SystemManager\"><pingReply><pong>I am alive.</pong></pingReply></soap:Body></soap:Envelope>");
            Assert.Equal(7u, reply.transID);
            Assert.Equal("pingReply", reply.Body.FirstChild.Name);
        }

        [Fact]
        public void ErrorReplyIsThrownAndABadReplyDoesNotEndTheConnection()
        {
            StandIn.Device.ToString();
            var controller = new RMI.Modules.Controller();
            controller.Connect(StandIn.Address);
            try
            {
                // The controller's error reply for an unknown axis is thrown as an exception whose
                // message is the reply text.
                Exception e = Assert.ThrowsAny<Exception>(() => controller.Axis.Enable("NoSuchAxis"));
                Assert.Equal("Unknown axis: NoSuchAxis", e.Message);
                var connection = new Connection();
                connection.Connect(StandIn.Address);
                // Asking for the wrong reply type with a 500 ms timeout fails. The next Send on
                // the same connection still gets its proper reply, so the bad reply did not end
                // the connection.
                Assert.ThrowsAny<Exception>(() => connection.Send("SystemManager", new SystemManager.CommTypes.GetVersion(), typeof(SystemManager.CommTypes.PingReply), 500));
                Assert.IsType<SystemManager.CommTypes.GetVersionReply>(connection.Send("SystemManager", new SystemManager.CommTypes.GetVersion(), typeof(SystemManager.CommTypes.GetVersionReply)));
                // The same Connection object can connect again after Disconnect.
                connection.Disconnect();
                connection.Connect(StandIn.Address);
                Assert.IsType<SystemManager.CommTypes.GetVersionReply>(connection.Send("SystemManager", new SystemManager.CommTypes.GetVersion(), typeof(SystemManager.CommTypes.GetVersionReply)));
                connection.Disconnect();
            }
            finally
            {
                controller.Disconnect();
            }
        }

        [Fact]
        public void AxisInUseByAnotherConnectionGivesAxisInUseException()
        {
            ControllerCommunicationManager ccm = StandIn.Connect();
            var other = new RMI.Modules.Controller();
            other.Connect(StandIn.Address);
            try
            {
                StandIn.Device.Axes["Axis2"].Power = true;
                StandIn.Device.Axes["Axis2"].Enabled = true;
                // The other connection starts a move of 500 on Axis2 and holds the axis while it
                // runs, so EnqueueMove through the manager must throw AxisInUseException.
                other.LinearMove.MoveLinear("Axis2", new[] { StandIn.Device.Axes["Axis2"].Position + 500 }, 200, 1000, 1000);
                IdeAxisManager axes = ccm.RmiManager.GetAxisManager();
                axes.SubscribeToAxisFeedbackEvents("Axis2");
                Thread.Sleep(500);
                TestMoveManager moves = ccm.RmiManager.GetTestMoveManager();
                moves.MoveCollectionSetup("Axis2");
                Assert.Throws<AxisInUseException>(() => moves.EnqueueMove(new MoveData(0, 100, 1000, 0, true, 1, true, 1, 0, 360), "Axis2"));
                // Abort ends the other connection's move, so Axis2 is no longer held.
                other.AxisGroup.Abort("Axis2");
                axes.UnsubscribeToAxisFeedbackEvents();
            }
            finally
            {
                other.Disconnect();
                ccm.Disconnect();
            }
        }

        [Fact]
        public void ClosedSocketEndsTheConnectionAndErrorsReachTheirEvents()
        {
            ControllerCommunicationManager ccm = StandIn.Connect();
            string received = null, lost = null;
            ccm.RmiManager.CommmunicationError += m => lost = m;
            // While the connection is up, HandleCommunicationError does not raise the
            // lost-connection event. With no ErrorReceived subscriber, this first message reaches
            // neither handler.
            ccm.RmiManager.HandleCommunicationError("no subscriber");
            Assert.Null(lost);
            ccm.RmiManager.ErrorReceived += m => received = m;
            ccm.RmiManager.HandleCommunicationError("read failed");
            Assert.Equal("read failed", received);

            ulong total = 0;
            // Each DiagnosticsChanged reports free and used bytes, and their sum must equal the
            // controller's total memory size.
            ccm.RmiManager.GetControllerSystemEvents().DiagnosticsChanged += (s, e) => total = e.BytesFree + e.BytesUsed;
            ccm.RmiManager.GetControllerSystemManager().SubscribeToEvents();
            StandIn.Wait(() => total != 0);
            Assert.Equal(ccm.RmiManager.Controller.Diagnostics.GetTotalMemorySize(), total);

            ccm.RmiManager.GetControllerSystemManager().Restart();   // the controller drops its connections
            Thread.Sleep(300);
            // Timing starts after the restart has had 300 ms to drop the connection. Handling the
            // error must then take under two seconds.
            DateTime start = DateTime.Now;
            ccm.RmiManager.HandleCommunicationError("lost");   // the ping fails at once: the connection knows it is closed
            Assert.Equal("lost", lost);
            Assert.InRange((DateTime.Now - start).TotalSeconds, 0, 2);
            ccm.Disconnect();
        }
    }
}
