/*
 * Declares the native entry points that the CncApi partial class wraps, grouped into setup,
 * readings and commands. No CharSet or marshalling attributes are set. Text crosses as SByte*, so
 * the caller builds and pins the null-terminated buffer. Records come back as typed pointers. C
 * int flags and counts travel as Int32. Result codes return as CNC_RC and IO ids go out as
 * CNC_IO_ID; both are int-sized enums that the wrapper casts to and from eCncRC and eCncIOID.
 */
using System;
using System.Runtime.InteropServices;

namespace Cnc
{
    /// <summary>
    /// The C functions of the native controller library (cncapi.dll on Windows, libcncapi.so
    /// elsewhere). Text goes both ways as null-terminated ANSI, records as pointers into memory
    /// that the native side owns.
    /// </summary>
    public partial class CncApi
    {
        /// <summary>
        /// The name has no prefix or extension, so the runtime probes the platform's usual file
        /// names for it. No CallingConvention is given, so the default applies: stdcall on 32-bit
        /// Windows, cdecl elsewhere.
        /// </summary>
        private const string CncApiDll = "cncapi";

        #region Setup
        /// <summary>
        /// The pointer must reach null-terminated bytes that stay fixed for the whole call. The
        /// tests expect CNC_RC_ERR when the file does not exist.
        /// </summary>
        [DllImport(CncApiDll)] internal static extern unsafe CNC_RC CncConnectServer(SByte* iniFileName);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncDisConnectServer();
        [DllImport(CncApiDll)] internal static extern Int32 CncIsServerConnected();
        [DllImport(CncApiDll)] internal static extern unsafe SByte* CncGetSetupPassword();
        [DllImport(CncApiDll)] internal static extern unsafe CNC_MACHINE_CONFIG* CncGetConfig();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetMachineType();
        /// <summary>
        /// Pairs with CncGetControllerConnectionItem, whose valid item numbers run from 0 to this
        /// count minus one.
        /// </summary>
        [DllImport(CncApiDll)] internal static extern Int32 CncGetControllerConnectionNumberOfItems();
        [DllImport(CncApiDll)] internal static extern unsafe SByte* CncGetControllerConnectionItem(Int32 itemNumber);
        /// <summary>
        /// Module1.CncGetJointCfg calls this too. The tests treat joints 0 to 5 as valid and joint
        /// 6 as outside the range.
        /// </summary>
        [DllImport(CncApiDll)] internal static extern unsafe CNC_JOINT_CFG* CncGetJointCfg(Int32 joint);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStoreIniFile(Int32 overwrite);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncReInitialize();
        #endregion

        #region Readings
        [DllImport(CncApiDll)] internal static extern Int32 CncGetFifoSize();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetFifoFreeSize();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetMotionEnabled();
        [DllImport(CncApiDll)] internal static extern Int32 CncIsCapturing();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetIsCaptured();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetFifoError();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetEMStopActive();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetSwLimitError();
        [DllImport(CncApiDll)] internal static extern unsafe CNC_JOINT_STS* CncGetJointStatus(Int32 joint);
        /// <summary>
        /// Takes the native id type, so callers cast an eCncIOID value before the call;
        /// CncSetOutput works the same way.
        /// </summary>
        [DllImport(CncApiDll)] internal static extern unsafe CNC_IO_PORT_STS* CncGetIOStatus(CNC_IO_ID id);
        [DllImport(CncApiDll)] internal static extern Int32 CncGetHandWheelCount1();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetHandWheelCount2();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetSyncPulseAvailable();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetSyncCount();
        [DllImport(CncApiDll)] internal static extern Double CncGetSpindleSpeed();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetSimulationMode();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetBlockDelete();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetSingleStepMode();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetState();
        [DllImport(CncApiDll)] internal static extern unsafe SByte* CncGetStateText(Int32 state);
        [DllImport(CncApiDll)] internal static extern Int32 CncGetCurInterpreterLine();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetCurExecLine();
        [DllImport(CncApiDll)] internal static extern Double CncGetActualFeedOverride();
        [DllImport(CncApiDll)] internal static extern Double CncGetActualFeed();
        [DllImport(CncApiDll)] internal static extern Double CncGetJointPos(Int32 joint);
        [DllImport(CncApiDll)] internal static extern Double CncGetActualToolZOffset();
        [DllImport(CncApiDll)] internal static extern Double CncGetActualToolXOffset();
        [DllImport(CncApiDll)] internal static extern Int32 CncInMillimeterMode();
        [DllImport(CncApiDll)] internal static extern Int32 CncGetToolChangeNoHalt();
        [DllImport(CncApiDll)] internal static extern Double CncGetVariable(Int32 varIndex);
        [DllImport(CncApiDll)] internal static extern void CncSetVariable(Int32 varIndex, Double value);
        #endregion

        #region Commands
        [DllImport(CncApiDll)] internal static extern CNC_RC CncEnableBlockDelete(Int32 enable);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncSetToolChangeNoHalt(Int32 enable);
        /// <summary>
        /// Takes two separate int flags. The tests see CNC_STATE_RENDERING after
        /// StartRenderGraph(1) and CNC_STATE_READY after StartRenderGraph(0).
        /// </summary>
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStartRenderGraph(Int32 disable, Int32 enable);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncSetOutput(CNC_IO_ID id, Int32 value);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncAbortJob();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncPauseJob();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncRunOrResumeJob();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncRewindJob();
        [DllImport(CncApiDll)] internal static extern unsafe CNC_RC CncSearchLine(Int32 lineNr, SByte* subroutine);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncReset();
        /// <summary>
        /// With continuous 0 the axis moves by exactly step. With continuous 1 it keeps going until
        /// CncStopJog on the same axis, so the tests pass a step of 0 there. Axis 6 is rejected
        /// with CNC_RC_ERR_PAR.
        /// </summary>
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStartJog2(Int32 axis, Double step, Double velocityFactor, Int32 continuous);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStopJog(Int32 axis);
        /// <summary>
        /// The state stays CNC_STATE_HANDWHEEL until CncStopHandweelOperation is called.
        /// </summary>
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStartHandweelOperation(Double multiplication, Double vMax, Int32 axis, Int32 velMode, Int32 n);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStopHandweelOperation();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncSetFeedOverride(Double factor);
        /// <summary>
        /// Runs one G-code line given as null-terminated bytes; an empty line is rejected with
        /// CNC_RC_ERR_PAR.
        /// </summary>
        [DllImport(CncApiDll)] internal static extern unsafe CNC_RC CncRunSingleLine(SByte* text);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncSetSimulationMode(Int32 sim);
        [DllImport(CncApiDll)] internal static extern unsafe SByte* CncGetRCText(CNC_RC rc);
        #endregion
    }
}
