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
        private const string CncApiDll = "cncapi";

        #region Setup
        [DllImport(CncApiDll)] internal static extern unsafe CNC_RC CncConnectServer(sbyte* iniFileName);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncDisConnectServer();
        [DllImport(CncApiDll)] internal static extern int CncIsServerConnected();
        [DllImport(CncApiDll)] internal static extern unsafe sbyte* CncGetSetupPassword();
        [DllImport(CncApiDll)] internal static extern unsafe CNC_MACHINE_CONFIG* CncGetConfig();
        [DllImport(CncApiDll)] internal static extern int CncGetMachineType();
        [DllImport(CncApiDll)] internal static extern int CncGetControllerConnectionNumberOfItems();
        [DllImport(CncApiDll)] internal static extern unsafe sbyte* CncGetControllerConnectionItem(int itemNumber);
        [DllImport(CncApiDll)] internal static extern unsafe CNC_JOINT_CFG* CncGetJointCfg(int joint);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStoreIniFile(int overwrite);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncReInitialize();
        #endregion

        #region Readings
        [DllImport(CncApiDll)] internal static extern int CncGetFifoSize();
        [DllImport(CncApiDll)] internal static extern int CncGetFifoFreeSize();
        [DllImport(CncApiDll)] internal static extern int CncGetMotionEnabled();
        [DllImport(CncApiDll)] internal static extern int CncIsCapturing();
        [DllImport(CncApiDll)] internal static extern int CncGetIsCaptured();
        [DllImport(CncApiDll)] internal static extern int CncGetFifoError();
        [DllImport(CncApiDll)] internal static extern int CncGetEMStopActive();
        [DllImport(CncApiDll)] internal static extern int CncGetSwLimitError();
        [DllImport(CncApiDll)] internal static extern unsafe CNC_JOINT_STS* CncGetJointStatus(int joint);
        [DllImport(CncApiDll)] internal static extern unsafe CNC_IO_PORT_STS* CncGetIOStatus(CNC_IO_ID id);
        [DllImport(CncApiDll)] internal static extern int CncGetHandWheelCount1();
        [DllImport(CncApiDll)] internal static extern int CncGetHandWheelCount2();
        [DllImport(CncApiDll)] internal static extern int CncGetSyncPulseAvailable();
        [DllImport(CncApiDll)] internal static extern int CncGetSyncCount();
        [DllImport(CncApiDll)] internal static extern double CncGetSpindleSpeed();
        [DllImport(CncApiDll)] internal static extern int CncGetSimulationMode();
        [DllImport(CncApiDll)] internal static extern int CncGetBlockDelete();
        [DllImport(CncApiDll)] internal static extern int CncGetSingleStepMode();
        [DllImport(CncApiDll)] internal static extern int CncGetState();
        [DllImport(CncApiDll)] internal static extern unsafe sbyte* CncGetStateText(int state);
        [DllImport(CncApiDll)] internal static extern int CncGetCurInterpreterLine();
        [DllImport(CncApiDll)] internal static extern int CncGetCurExecLine();
        [DllImport(CncApiDll)] internal static extern double CncGetActualFeedOverride();
        [DllImport(CncApiDll)] internal static extern double CncGetActualFeed();
        [DllImport(CncApiDll)] internal static extern double CncGetJointPos(int joint);
        [DllImport(CncApiDll)] internal static extern double CncGetActualToolZOffset();
        [DllImport(CncApiDll)] internal static extern double CncGetActualToolXOffset();
        [DllImport(CncApiDll)] internal static extern int CncInMillimeterMode();
        [DllImport(CncApiDll)] internal static extern int CncGetToolChangeNoHalt();
        [DllImport(CncApiDll)] internal static extern double CncGetVariable(int varIndex);
        [DllImport(CncApiDll)] internal static extern void CncSetVariable(int varIndex, double value);
        #endregion

        #region Commands
        [DllImport(CncApiDll)] internal static extern CNC_RC CncEnableBlockDelete(int enable);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncSetToolChangeNoHalt(int enable);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStartRenderGraph(int disable, int enable);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncSetOutput(CNC_IO_ID id, int value);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncAbortJob();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncPauseJob();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncRunOrResumeJob();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncRewindJob();
        [DllImport(CncApiDll)] internal static extern unsafe CNC_RC CncSearchLine(int lineNr, sbyte* subroutine);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncReset();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStartJog2(int axis, double step, double velocityFactor, int continuous);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStopJog(int axis);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStartHandweelOperation(double multiplication, double vMax, int axis, int velMode, int n);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncStopHandweelOperation();
        [DllImport(CncApiDll)] internal static extern CNC_RC CncSetFeedOverride(double factor);
        [DllImport(CncApiDll)] internal static extern unsafe CNC_RC CncRunSingleLine(sbyte* text);
        [DllImport(CncApiDll)] internal static extern CNC_RC CncSetSimulationMode(int sim);
        [DllImport(CncApiDll)] internal static extern unsafe sbyte* CncGetRCText(CNC_RC rc);
        #endregion
    }
}
