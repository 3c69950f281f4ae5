/*
 * Exercises CncApi end to end against the native library, one behaviour per test. Each test starts
 * from Connected, then drives setters, job control, jogging and readings through the wrapper. It
 * checks both the result codes and the state or values that each call leaves behind.
 */
using System;
using System.IO;
using Xunit;

// The stand-in is one machine per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cnc.Tests
{
    public class CncApiTests
    {
        /// <summary>
        /// A CncApi connected to the stand-in with an ini file that the test writes.
        /// </summary>
        static CncApi Connected()
        {
            // Every call writes the same fixed file in the temp folder, so each test connects with
            // identical settings.
            String iniFileName = Path.Combine(Path.GetTempPath(), "cncapi-tests.ini");
            // A minimal ini with one empty section is enough to connect. Compare the missing file
            // that makes ConnectServer fail at the end of ConnectAndDisconnect.
            File.WriteAllText(iniFileName, "[cnc]\n");
            CncApi cnc = new CncApi();
            // Asserting here stops the calling test at once if the connection fails, instead of
            // letting later calls fail for a confusing reason.
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.ConnectServer(iniFileName));
            return cnc;
        }

        [Fact]
        public void ConnectAndDisconnect()
        {
            CncApi cnc = Connected();
            Assert.True(cnc.IsServerConnected());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.DisconnectServer());
            Assert.False(cnc.IsServerConnected());
            // After a disconnect, a path to a file that does not exist gives CNC_RC_ERR rather
            // than a new connection.
            Assert.Equal(eCncRC.CNC_RC_ERR, cnc.ConnectServer(Path.Combine(Path.GetTempPath(), "no-such-cncapi.ini")));
        }

        [Fact]
        public void MachineConfigRoundTrips()
        {
            CncApi cnc = Connected();
            CncMachineConfig c = new CncMachineConfig();
            c.setupPassword = "secret";
            // The name is 36 characters long. It comes back cut to its first 19, "a com port name
            // lon", which leaves room for the zero byte that strncpy_s always writes.
            c.comPortName = "a com port name longer than nineteen";
            c.language = eCncLangType.CNC_LANG_GERMAN;
            c.machineType = eCncMachineType.CNC_MACHINE_TYPE_TURNING;
            c.abcAxisOption = new Int32[] { 1, 2, 3 };
            c.handwheelCountPerRev = 100;
            c.lafAngle = 2.5;
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.SetMachineConfig(c));

            CncMachineConfig r = cnc.GetMachineConfig();
            Assert.Equal("secret", r.setupPassword);
            Assert.Equal("a com port name lon", r.comPortName);
            Assert.Equal(eCncLangType.CNC_LANG_GERMAN, r.language);
            Assert.Equal(eCncMachineType.CNC_MACHINE_TYPE_TURNING, r.machineType);
            Assert.Equal(new Int32[] { 1, 2, 3 }, r.abcAxisOption);
            Assert.Equal(100, r.handwheelCountPerRev);
            Assert.Equal(2.5, r.lafAngle);
            Assert.Equal("secret", cnc.GetSetupPassword());
            Assert.Equal((Int32)eCncMachineType.CNC_MACHINE_TYPE_TURNING, cnc.GetMachineType());
            // Stores the ini file and reinitializes last, so the configuration written above stays
            // in effect for the rest of this test. The result of ReInitialize is not checked.
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.SaveIniFile());
            cnc.ReInitialize();
        }

        [Fact]
        public void NotConnectedGivesDefaultsAndErrors()
        {
            CncApi cnc = Connected();
            cnc.DisconnectServer();
            // While disconnected, reads fall back to defaults: 10000 for spindleNmax and 2 for
            // EStopInputSenseLevel1. Writes return CNC_RC_ERR. Joint status reads as the error
            // state and IO status as CNC_IOID_NONE.
            CncMachineConfig c = cnc.GetMachineConfig();
            Assert.Equal(10000.0, c.spindleNmax);
            Assert.Equal(2, c.EStopInputSenseLevel1);
            Assert.Equal(eCncRC.CNC_RC_ERR, cnc.SetMachineConfig(new CncMachineConfig()));
            Assert.Equal(eCncRC.CNC_RC_ERR, cnc.SetJointConfig(0, new CncJointConfig()));
            Assert.Equal(eCncJointState.CNC_JOINT_ERROR_STATE, cnc.GetJointStatus(0).state);
            Assert.Equal(eCncIOID.CNC_IOID_NONE, cnc.GetIOStatus(eCncIOID.CNC_IOID_OUTPUT1).ioId);
        }

        [Fact]
        public void JointConfigRoundTrips()
        {
            CncApi cnc = Connected();
            CncJointConfig j = new CncJointConfig();
            Double value = 1.5;
            // Gives every public Double field its own value, 1.5, 2.5, 3.5 and so on. If two
            // fields shared an offset or were swapped, they would read back different values and
            // fail the comparison below.
            foreach (var field in typeof(CncJointConfig).GetFields())
                if (field.FieldType == typeof(Double)) field.SetValue(j, value++);
            j.Name = (SByte)'Z';
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.SetJointConfig(2, j));

            CncJointConfig r = cnc.GetJointConfig(2);
            // Compares every public field, including those that are not Double and were left at
            // their defaults.
            foreach (var field in typeof(CncJointConfig).GetFields())
                Assert.Equal(field.GetValue(j), field.GetValue(r));

            // Joint 6 is out of range, so the jog percentages read back as the defaults 10, 50 and
            // 100.
            CncJointConfig outside = cnc.GetJointConfig(6);
            Assert.Equal(new Double[] { 10.0, 50.0, 100.0 },
                new Double[] { outside.LowSpeedJogPercent, outside.MedSpeedJogPercent, outside.HighSpeedJogPercent });
        }

        [Fact]
        public void ControllerConnections()
        {
            CncApi cnc = Connected();
            Int32 count = cnc.GetControllerConnectionNrOfItems();
            Assert.True(count > 0);
            for (Int32 i = 0; i < count; i++)
                Assert.NotEqual("", cnc.GetControllerConnectionItem(i));
            // One past the last item gives an empty string, not an error.
            Assert.Equal("", cnc.GetControllerConnectionItem(count));
        }

        [Fact]
        public void JobControlChangesState()
        {
            CncApi cnc = Connected();
            // Pausing before anything runs is refused with CNC_RC_ERR_STATE. The following steps
            // then walk through running, paused, aborted, searched, rewound and reset.
            Assert.Equal(eCncRC.CNC_RC_ERR_STATE, cnc.PauseJob());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.RunOrResumeJob());
            Assert.Equal(eCncState.CNC_STATE_RUNNING, cnc.GetState());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.PauseJob());
            Assert.Equal(eCncState.CNC_STATE_PAUSED, cnc.GetState());
            Assert.Equal("paused", cnc.GetStateText());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.RunOrResumeJob());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.AbortJob());
            Assert.Equal(eCncState.CNC_STATE_ABORTED, cnc.GetState());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.SearchLine(12, "main"));
            Assert.Equal(12, cnc.GetCurInterpreterLine());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.RewindJob());
            Assert.Equal(eCncState.CNC_STATE_READY, cnc.GetState());
            Assert.Equal(0, cnc.GetCurInterpreterLine());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.RunOrResumeJob());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.Reset());
            Assert.Equal("ready", cnc.GetStateText());
        }

        [Fact]
        public void JogAndHandwheel()
        {
            CncApi cnc = Connected();
            Double before = cnc.GetJointPos(2);
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.StartJog(2, 2.5, 1.0, 0));
            // Uses exact equality, so the step jog must add exactly 2.5 to the joint position,
            // which GetJointStatus also reports.
            Assert.Equal(before + 2.5, cnc.GetJointPos(2));
            CncJointStatus status = cnc.GetJointStatus(2);
            Assert.Equal(2, status.jointIndex);
            Assert.Equal(eCncJointState.CNC_JOINT_READY_STATE, status.state);
            Assert.Equal(before + 2.5, status.position);

            Assert.Equal(eCncRC.CNC_RC_OK, cnc.StartJog(1, 0.0, 0.5, 1));
            Assert.Equal(eCncState.CNC_STATE_JOGGING, cnc.GetState());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.StopJog(1));
            Assert.Equal(eCncState.CNC_STATE_READY, cnc.GetState());
            // Axis index 6 lies past the six joints that are read elsewhere, so it is rejected
            // with CNC_RC_ERR_PAR.
            Assert.Equal(eCncRC.CNC_RC_ERR_PAR, cnc.StartJog(6, 1.0, 1.0, 0));

            Assert.Equal(eCncRC.CNC_RC_OK, cnc.StartHandweelOperation(1.0, 10.0, 0, 0, 1));
            Assert.Equal(eCncState.CNC_STATE_HANDWHEEL, cnc.GetState());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.StopHandweelOperation());
            Assert.Equal(eCncState.CNC_STATE_READY, cnc.GetState());
        }

        [Fact]
        public void RunSingleLineMovesJoints()
        {
            CncApi cnc = Connected();
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.RunSingleLine("G1 X10 Y-2.5 F300"));
            // X moves joint 0 and Y moves joint 1 to the given values, and F300 becomes the actual
            // feed.
            Assert.Equal(10.0, cnc.GetJointPos(0));
            Assert.Equal(-2.5, cnc.GetJointPos(1));
            Assert.Equal(300.0, cnc.GetActualFeed());
            // An empty line is refused with a parameter error instead of running nothing.
            Assert.Equal(eCncRC.CNC_RC_ERR_PAR, cnc.RunSingleLine(""));
        }

        [Fact]
        public void SetOutputShowsInIOStatus()
        {
            CncApi cnc = Connected();
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.SetOutput(eCncIOID.CNC_IOID_OUTPUT1, 1));
            CncIOPort port = cnc.GetIOStatus(eCncIOID.CNC_IOID_OUTPUT1);
            Assert.Equal(eCncIOID.CNC_IOID_OUTPUT1, port.ioId);
            Assert.Equal(1, port.value);
        }

        [Fact]
        public void VariableRoundTrips()
        {
            CncApi cnc = Connected();
            cnc.SetVariable(5, 3.25);
            Assert.Equal(3.25, cnc.GetVariable(5));
        }

        [Fact]
        public void OptionsReadBack()
        {
            CncApi cnc = Connected();
            // Each option is set, and then its getter must report the new value, so setter and
            // getter stay paired.
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.SetSimulationMode(1));
            Assert.True(cnc.GetSimulationMode());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.EnableBlockDelete(1));
            Assert.True(cnc.GetBlockDelete());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.SetToolChangeNoHalt(1));
            Assert.True(cnc.GetToolChangeNoHalt());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.SetFeedOverride(0.5));
            Assert.Equal(0.5, cnc.GetActualFeedOverride());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.StartRenderGraph(1));
            Assert.Equal(eCncState.CNC_STATE_RENDERING, cnc.GetState());
            Assert.Equal(eCncRC.CNC_RC_OK, cnc.StartRenderGraph(0));
            Assert.Equal(eCncState.CNC_STATE_READY, cnc.GetState());
        }

        [Fact]
        public void RCTextNamesTheCode()
        {
            CncApi cnc = Connected();
            String ok = cnc.GetRCText(eCncRC.CNC_RC_OK);
            String error = cnc.GetRCText(eCncRC.CNC_RC_ERR_STATE);
            Assert.NotEqual("", ok);
            Assert.NotEqual("", error);
            // Different codes must give different texts, and neither may be empty.
            Assert.NotEqual(ok, error);
        }
    }
}
