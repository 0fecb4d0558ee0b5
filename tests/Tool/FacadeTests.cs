/*
 * Checks how the facade fills a project's resource with IO groups and variables from a device tree
 * loaded from the copied config files. Each test runs inside WithLoadedProject, which opens the
 * project in the automation host, loads the tree and hands over the facade, the tree's first
 * controller node and the first resource. After the facade is disposed, the resource is read back.
 * Input groups and output groups must each cover their addresses from 0 without gaps, and every
 * variable must lie in a group of its own direction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ADELib;
using Ixbeza.IEC61131.Automation;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.ModuleConfiguration;
using Ixbeza.IEC61131.NetworkModel;
using Xunit;

namespace Ixbeza.IEC61131.Tests.Tool
{
    /// <summary>
    /// The IO groups and variables that 002's facade makes in the stand-in MULTIPROG for the tool's device tree.
    /// </summary>
    public class FacadeTests
    {
        [Fact]
        public void IoGroupsTakeAdjoiningRangesAndVariablesLieInThem()
        {
            WithLoadedProject(delegate(MultiprogCommunicationFacade facade, DeviceNode controller, Resource resource)
            {
                facade.CreateAllMultiprogVariables(controller, new List<string>());
                // The facade is disposed before the checks, so they read the resource as the
                // facade leaves it.
                facade.Dispose(true);
                AssertRanges(resource);
            });
        }

        [Fact]
        public void VariablesMadeAgainForAnIoGroupThatIsKeptLieInIt()
        {
            WithLoadedProject(delegate(MultiprogCommunicationFacade facade, DeviceNode controller, Resource resource)
            {
                facade.CreateAllMultiprogVariables(controller, new List<string>());
                VariableGroup moduleGroup = null;
                foreach (VariableGroup group in resource.Variables.Groups)
                {
                    // If several groups match, the last one listed is kept; if none matches,
                    // moduleGroup stays null and the Delete call fails the test.
                    if (group.Name.Contains("<LIO-01>"))
                    {
                        moduleGroup = group;
                    }
                }
                moduleGroup.Delete();
                facade.CreateAllMultiprogVariables(controller, new List<string>());
                facade.Dispose(true);

                int variables = 0;
                foreach (Variable variable in resource.Variables)
                {
                    if (variable.Group.Name.Contains("<LIO-01>"))
                    {
                        int address = Address(variable);
                        // Input variables of this module must lie in the IO group named IMO1 and
                        // all others in OMO1, not merely in any group of their direction.
                        string own = variable.IecAddress.StartsWith("%I") ? "IMO1" : "OMO1";
                        Assert.True(resource.IoGroups.Cast<IoGroup>().Any(delegate(IoGroup g) { return g.Name == own && g.StartAddress <= address && address < g.StartAddress + g.Length; }), variable.IecAddress);
                        variables++;
                    }
                }
                Assert.True(variables > 0);
            });
        }

        /// <summary>
        /// Opens a copy of the demo project in the stand-in MULTIPROG, loads its config files into the tool's device tree
        /// and runs the test with the facade, the tree's controller and the project's resource.
        /// </summary>
        private static void WithLoadedProject(Action<MultiprogCommunicationFacade, DeviceNode, Resource> run)
        {
            string folder = ToolTestData.CopyProject();
            string configFiles = Path.Combine(folder, Path.Combine("C", Path.Combine("Configuration", Path.Combine("R", Path.Combine("Resource", "ConfigFiles")))));
            ADELib.Application host = new ADELib.Application();
            host.OpenProject(Path.Combine(folder, "Demo.mwt"), AdeConfirmRule.adeConfirmOpenProjectIfOk);
            try
            {
                SqlCompactDBConnectionManager database = ToolTestData.Connect();
                MultiprogCommunicationFacade facade = new MultiprogCommunicationFacade(database);
                DeviceNode root = new ConfigurationLoader(database.Connection).Load(new TestResource(configFiles), "Demo", false, "Default");
                // Item is 1-based here, so Item(1) picks the first configuration and then its
                // first resource.
                run(facade, root.FindNodesByType("ControllerNodeType")[0], host.ActiveProject.Hardware.Configurations.Item(1).Resources.Item(1));
            }
            finally
            {
                host.CloseProject();
            }
        }

        private static int Address(Variable variable)
        {
            // Skips the first three characters and reads the number up to the first dot, e.g.
            // "%IX12.3" gives 12 and "%QW40" gives 40; anything not numeric there throws.
            return Convert.ToInt32(variable.IecAddress.Substring(3).Split('.')[0]);
        }

        private static void AssertRanges(Resource resource)
        {
            List<IoGroup> inputs = new List<IoGroup>();
            List<IoGroup> outputs = new List<IoGroup>();
            foreach (IoGroup group in resource.IoGroups)
            {
                (char.ToLower(group.Name[0]) == 'i' ? inputs : outputs).Add(group);
            }
            AssertAdjoining(inputs);
            AssertAdjoining(outputs);
            int variables = 0;
            foreach (Variable variable in resource.Variables)
            {
                int address = Address(variable);
                List<IoGroup> groups = variable.IecAddress.StartsWith("%I") ? inputs : outputs;
                Assert.True(groups.Exists(delegate(IoGroup g) { return g.StartAddress <= address && address < g.StartAddress + g.Length; }), variable.IecAddress);
                variables++;
            }
            Assert.True(variables > 30);
        }

        private static void AssertAdjoining(List<IoGroup> groups)
        {
            // Sorting by start address lets each group be compared with its neighbour; an empty
            // list fails at groups[0].
            groups.Sort(delegate(IoGroup a, IoGroup b) { return a.StartAddress.CompareTo(b.StartAddress); });
            Assert.Equal(0, groups[0].StartAddress);
            for (int i = 1; i < groups.Count; i++)
            {
                // Each group must begin exactly where the previous one ends, e.g. 0 + 16 gives 16,
                // so neither gaps nor overlaps pass.
                Assert.Equal(groups[i - 1].StartAddress + groups[i - 1].Length, groups[i].StartAddress);
            }
        }
    }
}
