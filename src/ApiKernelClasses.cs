/*
 * Managed copies of native CNC kernel structures. Each class is filled by reading values at fixed
 * byte offsets from a native pointer, and where a Set method exists it writes the values back to
 * those same offsets. Offsets such as 5, 13 and 3125 show the native layouts are packed with no
 * alignment padding. Strings are read as zero-terminated byte strings through new string(sbyte*).
 * They are written by marshalling to a temporary ANSI buffer in unmanaged memory, copying it with
 * Module1.strncpy_s into a fixed-size field, and then freeing the buffer. Parameterless
 * constructors supply default values, and no class keeps a native pointer after a call returns.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed mirror of one joint's configuration; Get and Set use the same offset table, so a change
/// to one must be matched in the other.
/// </summary>
public class CncJointConfig
{
    /// <summary>
    /// Defaults used when nothing has been read yet; only the three jog percentages start nonzero
    /// (10, 50, 100).
    /// </summary>
    public CncJointConfig()
    {
        Name = 0;
        Resolution = 0.0;
        PositiveLimit = 0.0;
        NegativeLimit = 0.0;
        MaxVelocity = 0.0;
        MaxAcceleration = 0.0;
        HomeVelocity = 0.0;
        HomePosition = 0.0;
        BackLash = 0.0;
        LowSpeedJogPercent = 10.0;
        MedSpeedJogPercent = 50.0;
        HighSpeedJogPercent = 100.0;
    }
    /// <summary>
    /// Asks the kernel for the joint's native configuration; on a null pointer it returns
    /// CNC_RC_ERR and leaves every field at its previous value.
    /// </summary>
    public unsafe eCncRC Get(int joint)
    {
        CNC_JOINT_CFG* data = Module1.CncGetJointCfg(joint);

        if (data == null) return eCncRC.CNC_RC_ERR;

        // Name occupies a single byte at offset 0, so the first double starts at offset 5. Each
        // following double is 8 bytes further on (5, 13, ... 85), which puts the end of the last
        // one at byte 93.
        Name = *((SByte*)data);
        Resolution = *((double*)((IntPtr)data + 5));
        PositiveLimit = *((double*)((IntPtr)data + 13));
        NegativeLimit = *((double*)((IntPtr)data + 21));
        MaxVelocity = *((double*)((IntPtr)data + 29));
        MaxAcceleration = *((double*)((IntPtr)data + 37));
        HomeVelocity = *((double*)((IntPtr)data + 45));
        HomePosition = *((double*)((IntPtr)data + 53));
        BackLash = *((double*)((IntPtr)data + 61));
        LowSpeedJogPercent = *((double*)((IntPtr)data + 69));
        MedSpeedJogPercent = *((double*)((IntPtr)data + 77));
        HighSpeedJogPercent = *((double*)((IntPtr)data + 85));

        return eCncRC.CNC_RC_OK;
    }
    /// <summary>
    /// Writes every field back at the offsets Get reads, so cfg must be non-null and point to
    /// writable memory at least 93 bytes long.
    /// </summary>
    public unsafe void Set(CNC_JOINT_CFG* cfg)
    {
        *((sbyte*)cfg + 0) = Name;
        *((Double*)((IntPtr)cfg + 5)) = Resolution;
        *((Double*)((IntPtr)cfg + 13)) = PositiveLimit;
        *((Double*)((IntPtr)cfg + 21)) = NegativeLimit;
        *((Double*)((IntPtr)cfg + 29)) = MaxVelocity;
        *((Double*)((IntPtr)cfg + 37)) = MaxAcceleration;
        *((Double*)((IntPtr)cfg + 45)) = HomeVelocity;
        *((Double*)((IntPtr)cfg + 53)) = HomePosition;
        *((Double*)((IntPtr)cfg + 61)) = BackLash;
        *((Double*)((IntPtr)cfg + 69)) = LowSpeedJogPercent;
        *((Double*)((IntPtr)cfg + 77)) = MedSpeedJogPercent;
        *((Double*)((IntPtr)cfg + 85)) = HighSpeedJogPercent;
    }

    /// <summary>
    /// A single signed byte copied raw, not a string.
    /// </summary>
    public SByte Name;
    public double Resolution;
    public double PositiveLimit;
    public double NegativeLimit;
    public double MaxVelocity;
    public double MaxAcceleration;
    public double HomeVelocity;
    public double HomePosition;
    public double BackLash;
    public double LowSpeedJogPercent;
    public double MedSpeedJogPercent;
    public double HighSpeedJogPercent;
}

/// <summary>
/// Managed copy of one tool-table entry in native layout: id at 0, description text at 4, diameter
/// at 84, zOffset at 92, xOffset at 100, orientation at 108.
/// </summary>
public class CncTool
{
    /// <summary>
    /// Field reads are independent of one another, so their order here does not follow the byte
    /// layout.
    /// </summary>
    public unsafe CncTool(CNC_TOOL_DATA* data)
    {
        id = *((int*)data);
        zOffset = *((double*)((IntPtr)data + 92));
        xOffset = *((double*)((IntPtr)data + 100));
        orientation = *((int*)((IntPtr)data + 108));
        diameter = *((double*)((IntPtr)data + 84));
        // Reads bytes from offset 4 up to the first zero byte; the text region is 80 bytes, the
        // space before diameter at 84.
        description = new string((SByte*)((IntPtr)data + 4));
    }
    /// <summary>
    /// Empty tool: all numbers zero and an empty description, so Set writes an empty string rather
    /// than dereferencing null.
    /// </summary>
    public CncTool()
    {
        id = 0;
        zOffset = 0.0;
        xOffset = 0.0;
        diameter = 0.0;
        orientation = 0;
        description = string.Empty;
    }
    /// <summary>
    /// Writes the numeric fields first, then copies the description; the same offsets as the
    /// pointer constructor are used.
    /// </summary>
    public unsafe void Set(CNC_TOOL_DATA* data)
    {
        *((int*)data) = id;
        *((double*)((IntPtr)data + 92)) = zOffset;
        *((double*)((IntPtr)data + 100)) = xOffset;
        *((int*)((IntPtr)data + 108)) = orientation;
        *((double*)((IntPtr)data + 84)) = diameter;

        SByte* unsafePointer;
        // A zero-terminated ANSI copy is needed because the native field holds bytes, not UTF-16
        // characters.
        IntPtr ptr = Marshal.StringToHGlobalAnsi(description);
        unsafePointer = (SByte*)ptr.ToPointer();
        // Destination size 80 keeps the copy inside the text region and clear of diameter at
        // offset 84.
        Module1.strncpy_s((SByte*)data + 4, 80, unsafePointer, uint.MaxValue);
        // The temporary buffer must be released only after the copy, and it is released on every
        // path through the method.
        Marshal.FreeHGlobal(ptr);
    }

    public Int32 id;
    public double zOffset;
    public double xOffset;
    public double diameter;
    public int orientation;
    public string description;
}

/// <summary>
/// Managed copy of the large native machine configuration; its offsets run up past 13537 and are
/// used by both the pointer constructor and Set.
/// </summary>
public class CncMachineConfig
{
    /// <summary>
    /// Reads every field from its own offset. Reads do not depend on one another, so the order here
    /// is not the memory order.
    /// </summary>
    public unsafe CncMachineConfig(CNC_MACHINE_CONFIG* d)
    {
        setupPassword = new string((SByte*)d + 148);
        language = (eCncLangType)(*((int*)((IntPtr)d + 236)));
        machineType = (eCncMachineType)(*((int*)((IntPtr)d + 96)));
        diameterProgramming = *((int*)((IntPtr)d + 100));
        absoluteCenterCoords = *((int*)((IntPtr)d + 104));
        simpleZeroing = *((int*)((IntPtr)d + 108));
        comPortName = new string((SByte*)((IntPtr)d + 240));
        scanEthernet = *((int*)((IntPtr)d + 260));
        favoriteEditor = new string((SByte*)((IntPtr)d + 264));
        endOfStrokeInputSenseLevel = *((int*)((IntPtr)d + 1048));
        useXHomeinputForAllAxes = *((int*)((IntPtr)d + 1052));
        homeIsEstopAfterHomingAllAxes = *((int*)((IntPtr)d + 1060));
        EStopInputSenseLevel1 = *((int*)((IntPtr)d + 1064));
        EStopInputSenseLevel2 = *((int*)((IntPtr)d + 1068));
        extErrorInputSenseLevel = *((int*)((IntPtr)d + 1072));
        // Always allocates exactly three entries, matching the three ints Set writes back.
        abcAxisOption = new int[3];
        // Pointer arithmetic on int* steps 4 bytes per index, so the three values come from
        // offsets 1100, 1104 and 1108.
        for (int i = 0; i < 3; i++)
            abcAxisOption[i] = *((int*)((IntPtr)d + 1100) + i);
        interpolationTime = *((double*)((IntPtr)d + 2318));
        watchLoadFileName = new string((SByte*)((IntPtr)d + 2334));
        watchFileChanged = *((int*)((IntPtr)d + 2594));
        watchAutoLoad = *((int*)((IntPtr)d + 2598));
        watchAutoRun = *((int*)((IntPtr)d + 2602));
        macroFile = new string((SByte*)((IntPtr)d + 2606));
        initialString = new string((SByte*)((IntPtr)d + 2866));
        // Offsets 3125, 3129 and 3133 are not multiples of 4, which confirms the native struct is
        // packed.
        invertJogKeysX = *((int*)((IntPtr)d + 3125));
        invertJogKeysY = *((int*)((IntPtr)d + 3129));
        invertJogKeysZ = *((int*)((IntPtr)d + 3133));
        noHaltForToolChange = *((int*)((IntPtr)d + 13137));
        spindleRampUpTime = *((double*)((IntPtr)d + 13141));
        proportionalRampUpTime = *((int*)((IntPtr)d + 13149));
        spindleNmax = *((double*)((IntPtr)d + 13153));
        spindleNmin = *((double*)((IntPtr)d + 13161));
        spindleUseRPMSensor = *((int*)((IntPtr)d + 13169));
        spindleShowRPM = *((int*)((IntPtr)d + 13173));
        showTerms = *((int*)((IntPtr)d + 13185));
        mandatoryHoming = *((int*)((IntPtr)d + 13537));
        showStartupScreen = *((int*)((IntPtr)d + 13189));
        controllerTimerDividerIndex = *((int*)((IntPtr)d + 13197));
        heightProbePresent = *((int*)((IntPtr)d + 13205));
        heightProbeOffset = *((double*)((IntPtr)d + 13209));
        handwheelCountPerRev = *((int*)((IntPtr)d + 13217));
        handwheelX1VelMode = *((int*)((IntPtr)d + 13229));
        handwheelX10VelMode = *((int*)((IntPtr)d + 13233));
        handwheelX100VelMode = *((int*)((IntPtr)d + 13237));
        useHandWheelForFeedOverride = *((int*)((IntPtr)d + 13241));
        storeProbeTouchPoints = *((int*)((IntPtr)d + 13245));
        probeTouchPointFileName = new string((SByte*)((IntPtr)d + 13249));
        probeBeep = *((int*)((IntPtr)d + 13509));
        useLAF = *((int*)((IntPtr)d + 13525));
        lafAngle = *((double*)((IntPtr)d + 13529));

        // Read last although it lies at offset 2050, between the ABC options and
        // interpolationTime; placement in the code has no effect.
        kinematicsDLLName = new string((SByte*)((IntPtr)d + 2050));
    }
    /// <summary>
    /// Defaults for a fresh configuration: input sense levels 2, interpolation time 0.01, spindle
    /// maximum 10000, 400 handwheel counts per revolution, and several display and homing flags on.
    /// kinematicsDLLName and jointCfg are not assigned here and stay null.
    /// </summary>
    public CncMachineConfig()
    {
        setupPassword = string.Empty;
        language = eCncLangType.CNC_LANG_ENGLISH;
        machineType = eCncMachineType.CNC_MACHINE_TYPE_MILLING;
        diameterProgramming = 0;
        absoluteCenterCoords = 0;
        simpleZeroing = 0;
        comPortName = string.Empty;
        favoriteEditor = string.Empty;

        endOfStrokeInputSenseLevel = 2;
        useXHomeinputForAllAxes = 0;
        homeIsEstopAfterHomingAllAxes = 0;
        EStopInputSenseLevel1 = 2;
        EStopInputSenseLevel2 = 2;
        extErrorInputSenseLevel = 2;
        abcAxisOption = new int[3];
        interpolationTime = 0.01;

        watchLoadFileName = string.Empty;
        watchFileChanged = 0;
        watchAutoLoad = 0;
        watchAutoRun = 0;
        macroFile = string.Empty;
        initialString = string.Empty;
        invertJogKeysX = 0;
        invertJogKeysY = 0;
        invertJogKeysZ = 0;
        noHaltForToolChange = 0;
        spindleRampUpTime = 1.0;
        proportionalRampUpTime = 0;
        spindleNmax = 10000.0;
        spindleNmin = 0.0;
        spindleUseRPMSensor = 0;
        spindleShowRPM = 0;
        showTerms = 1;
        mandatoryHoming = 1;
        showStartupScreen = 1;
        controllerTimerDividerIndex = 0;
        heightProbePresent = 0;
        heightProbeOffset = 0.0;
        handwheelCountPerRev = 400;
        handwheelX1VelMode = 1;
        handwheelX10VelMode = 1;
        handwheelX100VelMode = 1;
        useHandWheelForFeedOverride = 1;
        storeProbeTouchPoints = 0;
        probeTouchPointFileName = string.Empty;
        probeBeep = 0;
        useLAF = 1;
        lafAngle = 1.0;
    }
    /// <summary>
    /// Writes the managed values into the native block in place, interleaving plain stores with
    /// marshalled string copies. Each string copy allocates, copies and frees its own buffer before
    /// the next begins.
    /// </summary>
    public unsafe void Set(CNC_MACHINE_CONFIG* d)
    {
        SByte* unsafePointer;
        IntPtr ptr;
        int i = 0;

        *((int*)((IntPtr)d + 236)) = (int)language;
        // comPortName gets 20 bytes, from 240 up to scanEthernet at 260.
        ptr = Marshal.StringToHGlobalAnsi(comPortName);  // get a cstring
        unsafePointer = (SByte*)ptr.ToPointer();
        Module1.strncpy_s((SByte*)d + 240, 20, unsafePointer, uint.MaxValue);
        Marshal.FreeHGlobal(ptr);   // delete the cstring
        *((int*)((IntPtr)d + 260)) = scanEthernet;
        ptr = Marshal.StringToHGlobalAnsi(setupPassword);  // get a cstring
        unsafePointer = (SByte*)ptr.ToPointer();
        // setupPassword gets 80 bytes at offset 148, the same place the constructor reads it from.
        Module1.strncpy_s((SByte*)d + 148, 80, unsafePointer, uint.MaxValue);
        Marshal.FreeHGlobal(ptr);   // delete the cstring
        ptr = Marshal.StringToHGlobalAnsi(favoriteEditor);  // get a cstring
        unsafePointer = (SByte*)ptr.ToPointer();
        // favoriteEditor gets 260 bytes, from 264 to 524.
        Module1.strncpy_s((SByte*)d + 264, 260, unsafePointer, uint.MaxValue);
        Marshal.FreeHGlobal(ptr);   // delete the cstring
        *((int*)((IntPtr)d + 96)) = (int)machineType;
        *((int*)((IntPtr)d + 100)) = diameterProgramming;
        *((int*)((IntPtr)d + 108)) = simpleZeroing;
        *((int*)((IntPtr)d + 104)) = absoluteCenterCoords;

        *((Int32*)((IntPtr)d + 1052)) = useXHomeinputForAllAxes;
        *((Int32*)((IntPtr)d + 1060)) = homeIsEstopAfterHomingAllAxes;
        *((Int32*)((IntPtr)d + 1064)) = EStopInputSenseLevel1;
        *((Int32*)((IntPtr)d + 1068)) = EStopInputSenseLevel2;
        *((Int32*)((IntPtr)d + 1072)) = extErrorInputSenseLevel;

        // abcAxisOption must hold at least three entries. With fewer, an IndexOutOfRangeException
        // stops the method and leaves every later field unwritten.
        for (i = 0; i < 3; ++i)
            *((int*)((IntPtr)d + 1100) + i) = abcAxisOption[i];

        *((double*)((IntPtr)d + 2318)) = 0.01;
        // 260 bytes from 2334 end exactly at 2594, where watchFileChanged is stored.
        ptr = Marshal.StringToHGlobalAnsi(watchLoadFileName);  // get a cstring
        unsafePointer = (SByte*)ptr.ToPointer();
        Module1.strncpy_s((SByte*)d + 2334, 260, unsafePointer, uint.MaxValue);
        Marshal.FreeHGlobal(ptr);   // delete the cstring

        *((int*)((IntPtr)d + 2598)) = watchAutoLoad;
        *((int*)((IntPtr)d + 2602)) = watchAutoRun;
        *((int*)((IntPtr)d + 2594)) = watchFileChanged;

        ptr = Marshal.StringToHGlobalAnsi(macroFile);  // get a cstring
        unsafePointer = (SByte*)ptr.ToPointer();
        // 260 bytes from 2606 end exactly at 2866, where initialString begins.
        Module1.strncpy_s((SByte*)d + 2606, 260, unsafePointer, uint.MaxValue);
        Marshal.FreeHGlobal(ptr);   // delete the cstring

        ptr = Marshal.StringToHGlobalAnsi(initialString);  // get a cstring
        unsafePointer = (SByte*)ptr.ToPointer();
        // initialString gets 255 bytes, from 2866 to 3121, ahead of the jog inversion ints at
        // 3125.
        Module1.strncpy_s((SByte*)d + 2866, 255, unsafePointer, uint.MaxValue);
        Marshal.FreeHGlobal(ptr);   // delete the cstring

        *((int*)((IntPtr)d + 3125)) = invertJogKeysX;
        *((int*)((IntPtr)d + 3129)) = invertJogKeysY;
        *((int*)((IntPtr)d + 3133)) = invertJogKeysZ;
        *((int*)((IntPtr)d + 13137)) = noHaltForToolChange;
        *((double*)((IntPtr)d + 13141)) = spindleRampUpTime;
        *((int*)((IntPtr)d + 13149)) = proportionalRampUpTime;
        *((double*)((IntPtr)d + 13153)) = spindleNmax;
        *((double*)((IntPtr)d + 13161)) = spindleNmin;
        *((int*)((IntPtr)d + 13169)) = spindleUseRPMSensor;
        *((int*)((IntPtr)d + 13173)) = spindleShowRPM;
        *((int*)((IntPtr)d + 13185)) = showTerms;
        *((int*)((IntPtr)d + 13537)) = mandatoryHoming;
        *((int*)((IntPtr)d + 13189)) = showStartupScreen;
        *((int*)((IntPtr)d + 13197)) = controllerTimerDividerIndex;
        *((int*)((IntPtr)d + 13205)) = heightProbePresent;
        *((double*)((IntPtr)d + 13209)) = heightProbeOffset;
        *((int*)((IntPtr)d + 13217)) = handwheelCountPerRev;
        *((int*)((IntPtr)d + 13229)) = handwheelX1VelMode;
        *((int*)((IntPtr)d + 13233)) = handwheelX10VelMode;
        *((int*)((IntPtr)d + 13237)) = handwheelX100VelMode;
        *((int*)((IntPtr)d + 13241)) = useHandWheelForFeedOverride;
        *((int*)((IntPtr)d + 13245)) = storeProbeTouchPoints;
        ptr = Marshal.StringToHGlobalAnsi(probeTouchPointFileName);  // get a cstring
        unsafePointer = (SByte*)ptr.ToPointer();
        // 260 bytes from 13249 end exactly at 13509, where probeBeep is stored.
        Module1.strncpy_s((SByte*)d + 13249, 260, unsafePointer, uint.MaxValue);
        Marshal.FreeHGlobal(ptr);   // delete the cstring

        ptr = Marshal.StringToHGlobalAnsi(kinematicsDLLName);  // get a cstring
        unsafePointer = (SByte*)ptr.ToPointer();
        // kinematicsDLLName gets 260 bytes at 2050, ending at 2310 before interpolationTime at
        // 2318.
        Module1.strncpy_s((SByte*)d + 2050, 260, unsafePointer, uint.MaxValue);
        Marshal.FreeHGlobal(ptr);   // delete the cstring

        *((int*)((IntPtr)d + 13509)) = probeBeep;

        *((int*)((IntPtr)d + 13525)) = useLAF;
        *((double*)((IntPtr)d + 13529)) = lafAngle;
    }
    public String setupPassword;
    public eCncLangType language;
    public eCncMachineType machineType;
    public Int32 diameterProgramming;
    public Int32 absoluteCenterCoords;
    public Int32 simpleZeroing;
    public string comPortName;
    public Int32 scanEthernet;
    public string favoriteEditor;
    public Int32 endOfStrokeInputSenseLevel;
    public Int32 useXHomeinputForAllAxes;
    public Int32 homeIsEstopAfterHomingAllAxes;
    public Int32 EStopInputSenseLevel1;
    public Int32 EStopInputSenseLevel2;
    public Int32 extErrorInputSenseLevel;
    /// <summary>
    /// Holds one int per rotary axis option; Set expects at least three entries.
    /// </summary>
    public Int32[] abcAxisOption;
    public CncJointConfig[] jointCfg;
    public double interpolationTime;
    public string watchLoadFileName;
    public Int32 watchFileChanged;
    public Int32 watchAutoLoad;
    public Int32 watchAutoRun;
    public string macroFile;
    public string initialString;
    public Int32 invertJogKeysX;
    public Int32 invertJogKeysY;
    public Int32 invertJogKeysZ;
    public Int32 noHaltForToolChange;
    public double spindleRampUpTime;
    public Int32 proportionalRampUpTime;
    public double spindleNmax;
    public double spindleNmin;
    public Int32 spindleUseRPMSensor;
    public Int32 spindleShowRPM;
    public Int32 showTerms;
    public Int32 mandatoryHoming;
    public Int32 showStartupScreen;
    public Int32 controllerTimerDividerIndex;
    public Int32 heightProbePresent;
    public double heightProbeOffset;
    public Int32 handwheelCountPerRev;
    public Int32 handwheelX1VelMode;
    public Int32 handwheelX10VelMode;
    public Int32 handwheelX100VelMode;
    public Int32 useHandWheelForFeedOverride;
    public Int32 storeProbeTouchPoints;
    public string probeTouchPointFileName;
    public Int32 probeBeep;
    public Int32 useLAF;
    public double lafAngle;
    public string kinematicsDLLName;
}

/// <summary>
/// Managed copy of one I/O port status: three consecutive ints holding the port id, invert flag and
/// value.
/// </summary>
public class CncIOPort
{
    public CncIOPort()
    {
        ioId = eCncIOID.CNC_IOID_NONE;
        invert = 0;
        value = 0;
    }
    public unsafe CncIOPort(CNC_IO_PORT_STS* d)
    {
        ioId = (eCncIOID)(*((int*)d));
        // On an int* the +1 and +2 step 4 bytes, reading offsets 4 and 8.
        invert = *((int*)d + 1);
        value = *((int*)d + 2);
    }

    public eCncIOID ioId;
    public Int32 invert;
    public Int32 value;
}

/// <summary>
/// Managed copy of a joint status record with a packed layout. Bytes 17 to 24 lie between position
/// and maxPositionError and are not read.
/// </summary>
public class CncJointStatus
{
    public unsafe CncJointStatus(CNC_JOINT_STS* d)
    {
        // The joint index is one signed byte widened to Int32, so every later field starts at an
        // odd offset.
        jointIndex = *((SByte*)d);
        state = (eCncJointState)(*((Int32*)((IntPtr)d + 1)));
        errorWord = *((Int32*)((IntPtr)d + 5));
        position = *((double*)((IntPtr)d + 9));
        maxPositionError = *((double*)((IntPtr)d + 25));
        // Any nonzero int counts as true for both flags.
        isHomed = *((Int32*)((IntPtr)d + 33)) != 0;
        homeSensorStatus = *((Int32*)((IntPtr)d + 37)) != 0;
    }

    /// <summary>
    /// Starts in the error state, so a status that has never been read is not mistaken for a
    /// working joint.
    /// </summary>
    public CncJointStatus()
    {
        jointIndex = 0;
        state = eCncJointState.CNC_JOINT_ERROR_STATE;
        errorWord = 0;
        position = 0.0;
        maxPositionError = 0.0;
        isHomed = false;
        homeSensorStatus = false;
    }
    public Int32 jointIndex;
    public eCncJointState state;
    public Int32 errorWord;
    public double position;
    public double maxPositionError;
    public bool isHomed;
    public bool homeSensorStatus;
}

/// <summary>
/// Holds two 64-bit values with no native conversion; both start at zero until a caller sets them.
/// </summary>
public class CncTimeStamp
{
    public CncTimeStamp()
    {
    }
    public Int64 startTime;
    public Int64 timeStamp;
}

/// <summary>
/// One position FIFO entry: six doubles 8 bytes apart (offsets 0 to 40), then the move type int at
/// 48.
/// </summary>
public class CncPosFifoData
{
    public unsafe CncPosFifoData(CNC_POS_FIFO_DATA* d)
    {
        x = *((double*)d);
        y = *((double*)((IntPtr)d + 8));
        z = *((double*)((IntPtr)d + 16));
        a = *((double*)((IntPtr)d + 24));
        b = *((double*)((IntPtr)d + 32));
        c = *((double*)((IntPtr)d + 40));
        type = (eCncMoveType)(*((Int32*)((IntPtr)d + 48)));
    }
    /// <summary>
    /// Leaves type at its enum default of 0, since it is not assigned here.
    /// </summary>
    public CncPosFifoData()
    {
        x = 0.0;
        y = 0.0;
        z = 0.0;
        a = 0.0;
        b = 0.0;
        c = 0.0;
    }
    public double x;
    public double y;
    public double z;
    public double a;
    public double b;
    public double c;
    public eCncMoveType type;
};

/// <summary>
/// One graphics FIFO entry. Only four coordinates exist in the native record, so b and c are always
/// zero and turn is never filled.
/// </summary>
public class CncGraphFifoData
{
    public unsafe CncGraphFifoData(CNC_GRAPH_FIFO_DATA* d)
    {
        // A readonly field may still be assigned inside a constructor; this replaces the instance
        // made by the field initializer.
        pos = new CncPosition();

        type = (eCncMoveType)(*((Int32*)((IntPtr)d + 52)));
        // Coordinates start at offset 4, not 0, and step 8 bytes: 4, 12, 20, 28.
        pos.x = *((double*)((IntPtr)d + 4));
        pos.y = *((double*)((IntPtr)d + 12));
        pos.z = *((double*)((IntPtr)d + 20));
        pos.a = *((double*)((IntPtr)d + 28));
        pos.b = 0.0;
        pos.c = 0.0;
    }
    /// <summary>
    /// Relies on the field initializer having already created pos before this body runs.
    /// </summary>
    public CncGraphFifoData()
    {
        type = eCncMoveType.CNC_MOVE_TYPE_END;
        pos.x = 0.0;
        pos.y = 0.0;
        pos.z = 0.0;
        pos.a = 0.0;
        pos.b = 0.0;
        pos.c = 0.0;
    }

    public readonly CncPosition pos = new CncPosition();
    public eCncMoveType type;
    public Int32 turn;
};
