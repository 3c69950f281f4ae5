/*
 * Exposes CNC server control to COM clients by forwarding each method to a static native entry
 * point on the same class. Results are converted on the way out: native return codes are cast to
 * eCncRC, integer flags become Boolean by testing for nonzero, and native character pointers are
 * copied into managed strings. Configuration, joint and I/O reads wrap the native structure
 * pointer in a managed object, or build an empty one when the pointer is null. Config writes copy
 * a managed object back through the native pointer. Dispose follows the standard pattern and
 * routes into ExecDispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Cnc
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("Cnc.CncApi")]
    public partial class CncApi : IDisposable
    {
        #region Construction/Destruction
        public CncApi ()
        {
        }

        unsafe private void ExecDispose()
        {
        }
        #endregion

        #region Setup
        virtual unsafe public eCncRC ConnectServer(string iniFileName)
        {
            // StringToHGlobalAnsi allocates an unmanaged ANSI copy that the GC does not track, so
            // it must be freed explicitly after the call; the native side must not keep the
            // pointer beyond the call. A null iniFileName yields a null pointer, and FreeHGlobal
            // on that does nothing.
            sbyte* iniFileNameS = (sbyte*)Marshal.StringToHGlobalAnsi(iniFileName).ToPointer();
            CNC_RC rc = CncApi.CncConnectServer(iniFileNameS);
            Marshal.FreeHGlobal((IntPtr)iniFileNameS);

            // The cast assumes CNC_RC and eCncRC share numeric values; a code missing from eCncRC
            // still passes through as its raw number.
            return (eCncRC)rc;
        }

        virtual public eCncRC DisconnectServer()
        {
            return (eCncRC)CncApi.CncDisConnectServer();
        }

        /// <summary>
        /// U1 marshals the result to COM as a single byte rather than the default two-byte
        /// VARIANT_BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean IsServerConnected()
        {
            // The native call returns an integer flag; any nonzero value counts as connected.
            return (CncApi.CncIsServerConnected() != 0);
        }

        virtual unsafe public String GetSetupPassword()
        {
            // Builds a managed string from the null-terminated native buffer; the buffer itself is
            // not freed here and stays owned by the native side.
            return new String(CncApi.CncGetSetupPassword());
        }

        virtual unsafe public CncMachineConfig GetMachineConfig()
        {
            CncMachineConfig machineConfig;
            CNC_MACHINE_CONFIG* config = CncApi.CncGetConfig();

            // A null native config yields a default-constructed wrapper instead of an error, so
            // callers cannot tell a failed read from an empty configuration.
            if (config == null)
            {
                machineConfig = new CncMachineConfig();
            }
            else
            {
                machineConfig = new CncMachineConfig(config);
            }
            return machineConfig;
        }

        virtual public Int32 GetMachineType()
        {
            return CncApi.CncGetMachineType();
        }

        virtual public Int32 GetControllerConnectionNrOfItems()
        {
            return CncApi.CncGetControllerConnectionNumberOfItems();
        }

        virtual unsafe public String GetControllerConnectionItem(Int32 itemNumber)
        {
            return new String(CncApi.CncGetControllerConnectionItem(itemNumber));
        }

        virtual unsafe public eCncRC SetMachineConfig(CncMachineConfig c)
        {
            // Fetches the live native config and has c write into it directly; the result is ERR
            // only when that pointer is null. A null c fails with an exception only when the
            // pointer is valid.
            CNC_MACHINE_CONFIG* config = CncApi.CncGetConfig();
            eCncRC rc;

            if (config != null)
            {
                c.Set(config);
                rc = eCncRC.CNC_RC_OK;
            }
            else
            {
                rc = eCncRC.CNC_RC_ERR;
            }
            return rc;
        }


        virtual public CncJointConfig GetJointConfig(Int32 joint)
        {
            CncJointConfig jointConfig = new CncJointConfig();

            // Unlike GetMachineConfig, no native pointer is checked here; the joint lookup and any
            // null handling happen inside CncJointConfig.Get.
            jointConfig.Get(joint);

            return jointConfig;
        }

        virtual unsafe public eCncRC SetJointConfig(Int32 joint, CncJointConfig c)
        {
            // The joint index is passed unchecked; an invalid joint is reported only if the native
            // lookup returns null, giving ERR without touching c.
            CNC_JOINT_CFG* cfg = CncApi.CncGetJointCfg(joint);
            eCncRC rc;

            if (cfg == null)
            {
                rc = eCncRC.CNC_RC_ERR;
            }
            else
            {
                c.Set(cfg);
                rc = eCncRC.CNC_RC_OK;
            }
            return rc;
        }

        virtual public eCncRC SaveIniFile()
        {
            // Passes the fixed argument 1 to the native store call and returns its code unchanged.
            return (eCncRC)CncApi.CncStoreIniFile(1);
        }

        virtual public void ReInitialize()
        {
            CncApi.CncReInitialize();
        }

        // fifo
        virtual public Int32 GetFifoSize()
        {
            return CncApi.CncGetFifoSize();
        }

        virtual public Int32 GetFifoFreeSize()
        {
            return CncApi.CncGetFifoFreeSize();
        }

        // general settings/readings
        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean GetMotionEnabled()
        {
            return (CncApi.CncGetMotionEnabled() != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean IsCapturing()
        {
            return (CncApi.CncIsCapturing() != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean IsCaptured()
        {
            return (CncApi.CncGetIsCaptured() != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean GetFifoError()
        {
            return (CncApi.CncGetFifoError() != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean GetEMStopActive()
        {
            return (CncApi.CncGetEMStopActive() != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean GetSwLimitError()
        {
            return (CncApi.CncGetSwLimitError() != 0);
        }

        virtual unsafe public CncJointStatus GetJointStatus(Int32 joint)
        {
            CncJointStatus jointStatus;
            // As with the machine config, a null status pointer for a bad joint gives an empty
            // CncJointStatus rather than an error.
            CNC_JOINT_STS* stat = CncApi.CncGetJointStatus(joint);

            if (stat == null)
            {
                jointStatus = new CncJointStatus();
            }
            else
            {
                jointStatus = new CncJointStatus(stat);
            }
            return jointStatus;
        }

        virtual unsafe public CncIOPort GetIOStatus(eCncIOID id)
        {
            CncIOPort ioPort;
            // The cast between eCncIOID and CNC_IO_ID assumes both enums use the same values for
            // each port.
            CNC_IO_PORT_STS* port = CncApi.CncGetIOStatus((CNC_IO_ID)id);

            if (port == null)
            {
                ioPort = new CncIOPort();
            }
            else
            {
                ioPort = new CncIOPort(port);
            }
            return ioPort;
        }

        virtual public Int32 GetHandWheelCount1()
        {
            return CncApi.CncGetHandWheelCount1();
        }

        virtual public Int32 GetHandWheelCount2()
        {
            return CncApi.CncGetHandWheelCount2();
        }

        virtual public Int32 GetSyncPulseAvailable()
        {
            return CncApi.CncGetSyncPulseAvailable();
        }

        virtual public Int32 GetSyncCount()
        {
            return CncApi.CncGetSyncCount();
        }

        virtual public Double GetSpindleSpeed()
        {
            return CncApi.CncGetSpindleSpeed();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean GetSimulationMode()
        {
            return (CncApi.CncGetSimulationMode() != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean GetBlockDelete()
        {
            return (CncApi.CncGetBlockDelete() != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean GetSingleStepMode()
        {
            return (CncApi.CncGetSingleStepMode() != 0);
        }

        virtual public eCncState GetState()
        {
            return ((eCncState)CncApi.CncGetState());
        }

        virtual unsafe public String GetStateText()
        {
            // The state is read once and that same value is used to look up the text, so the text
            // always matches the state read here. A separate GetState call may still see a newer
            // state.
            Int32 state = CncApi.CncGetState();

            return new String(CncApi.CncGetStateText(state));
        }

        virtual public Int32 GetCurInterpreterLine()
        {
            return CncApi.CncGetCurInterpreterLine();
        }

        virtual public Int32 GetCurExecLine()
        {
            return CncApi.CncGetCurExecLine();
        }

        virtual public Double GetActualFeedOverride()
        {
            return CncApi.CncGetActualFeedOverride();
        }

        virtual public Double GetActualFeed()
        {
            return CncApi.CncGetActualFeed();
        }

        virtual public Double GetJointPos(Int32 joint)
        {
            return CncApi.CncGetJointPos(joint);
        }

        virtual public Double GetActualToolZOffset()
        {
            return CncApi.CncGetActualToolZOffset();
        }

        virtual public Double GetActualToolXOffset()
        {
            return CncApi.CncGetActualToolXOffset();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean InMillimeterMode()
        {
            return (CncApi.CncInMillimeterMode() != 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        virtual public Boolean GetToolChangeNoHalt()
        {
            return (CncApi.CncGetToolChangeNoHalt() != 0);
        }

        virtual public Double GetVariable(Int32 varIndex)
        {
            return CncApi.CncGetVariable(varIndex);
        }

        virtual public void SetVariable(Int32 varIndex, Double value)
        {
            CncApi.CncSetVariable(varIndex, value);
        }

        // job handling
        virtual public eCncRC EnableBlockDelete(Int32 enable)
        {
            return (eCncRC)CncApi.CncEnableBlockDelete(enable);
        }

        virtual public eCncRC SetToolChangeNoHalt(Int32 enable)
        {
            return (eCncRC)CncApi.CncSetToolChangeNoHalt(enable);
        }

        virtual public eCncRC StartRenderGraph(Int32 enable)
        {
            // The first native argument is the inverse of enable: enable 0 sends (1, 0), while any
            // nonzero value, for example 2, sends (0, 2).
            return (eCncRC)CncApi.CncStartRenderGraph((enable == 0) ? 1 : 0, enable);
        }

        virtual public eCncRC SetOutput(eCncIOID id, Int32 value)
        {
            return (eCncRC)CncApi.CncSetOutput((CNC_IO_ID)id, value);
        }

        virtual public eCncRC AbortJob()
        {
            return (eCncRC)CncApi.CncAbortJob();
        }

        virtual public eCncRC PauseJob()
        {
            return (eCncRC)CncApi.CncPauseJob();
        }

        virtual public eCncRC RunOrResumeJob()
        {
            return (eCncRC)CncApi.CncRunOrResumeJob();
        }

        virtual public eCncRC RewindJob()
        {
            return (eCncRC)CncApi.CncRewindJob();
        }

        virtual unsafe public eCncRC SearchLine(Int32 lineNr, String pSubroutine)
        {
            // Same allocate, call, free sequence as ConnectServer; the ANSI copy lives only for
            // the duration of the native call.
            sbyte* pSubroutineS = (sbyte*)Marshal.StringToHGlobalAnsi(pSubroutine).ToPointer();
            CNC_RC rc = CncApi.CncSearchLine(lineNr, pSubroutineS);
            Marshal.FreeHGlobal((IntPtr)pSubroutineS);

            return (eCncRC)rc;
        }

        // jogging
        virtual public eCncRC Reset()
        {
            return (eCncRC)CncApi.CncReset();
        }

        virtual public eCncRC StartJog(Int32 axis, Double step, Double velocityFactor, Int32 continuous)
        {
            // Forwards to the CncStartJog2 entry point, passing the arguments in the same order;
            // continuous is an integer flag, not a Boolean.
            return (eCncRC)CncApi.CncStartJog2(axis, step, velocityFactor, continuous);    
        }

        virtual public eCncRC StopJog(Int32 axis)
        {
            return (eCncRC)CncApi.CncStopJog(axis);
        }

        virtual public eCncRC StartHandweelOperation(Double multiplication, Double vMax, Int32 axis, Int32 velMode, Int32 n)
        {
            return (eCncRC)CncApi.CncStartHandweelOperation(multiplication, vMax, axis, velMode, n);
        }

        virtual public eCncRC StopHandweelOperation()
        {
            return (eCncRC)CncApi.CncStopHandweelOperation();
        }

        virtual public eCncRC SetFeedOverride(Double factor)
        {
            return (eCncRC)CncApi.CncSetFeedOverride(factor);
        }

        virtual unsafe public  eCncRC RunSingleLine(String text)
        {
            // Same allocate, call, free sequence; the native call is expected to have consumed the
            // text before it returns, since the buffer is freed right after.
            sbyte* textS = (sbyte*)Marshal.StringToHGlobalAnsi(text).ToPointer();
            CNC_RC rc = CncApi.CncRunSingleLine(textS);
            Marshal.FreeHGlobal((IntPtr)textS);

            return (eCncRC)rc;
        }

        virtual public eCncRC SetSimulationMode(Int32 sim)
        {
            return (eCncRC)CncApi.CncSetSimulationMode(sim);
        }

        virtual unsafe public String GetRCText(eCncRC rc)
        {
            // Maps any return code to its native description text by casting back to CNC_RC, the
            // reverse of the casts used elsewhere.
            return new String(CncApi.CncGetRCText((CNC_RC)rc));
        }
        #endregion

        #region Dispose
        virtual protected void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposeAll)
        {
            // Only a true argument runs ExecDispose; a false argument leaves the method with
            // nothing to do.
            if (disposeAll == true)
            {
                ExecDispose();
            }
         }

        public void Dispose()
        {
            // Calls Dispose(true) so ExecDispose runs, then suppresses finalization so the runtime
            // does not queue this object for a finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
