using System.Runtime.InteropServices;

/// <summary>
/// Result codes. The numbers are the native CNC_RC codes, which CncApi casts directly.
/// </summary>
public enum eCncRC
{
    CNC_RC_OK = 0,
    CNC_RC_ERR = 1,
    CNC_RC_BUF_EMPTY = 2,
    CNC_RC_ERR_PAR = 3,
    CNC_RC_ERR_STATE = 4
}

/// <summary>
/// Native result code, numbered as eCncRC.
/// </summary>
public enum CNC_RC
{
}

/// <summary>
/// IO port ids. The numbers are the native CNC_IO_ID ids, which CncApi casts directly.
/// </summary>
public enum eCncIOID
{
    CNC_IOID_NONE = 0,
    CNC_IOID_OUTPUT1 = 1
}

/// <summary>
/// Native IO port id, numbered as eCncIOID.
/// </summary>
public enum CNC_IO_ID
{
}

public enum eCncLangType
{
    CNC_LANG_ENGLISH = 0,
    CNC_LANG_GERMAN = 1
}

public enum eCncMachineType
{
    CNC_MACHINE_TYPE_MILLING = 0,
    CNC_MACHINE_TYPE_TURNING = 1
}

public enum eCncJointState
{
    CNC_JOINT_ERROR_STATE = 0,
    CNC_JOINT_READY_STATE = 1
}

public enum eCncMoveType
{
    CNC_MOVE_TYPE_END = 0
}

public enum eCncErrorClass
{
    CNC_EC_INFO = 0
}

/// <summary>
/// Interpreter states, as the native CncGetState returns them.
/// </summary>
public enum eCncState
{
    CNC_STATE_NOT_CONNECTED = 0,
    CNC_STATE_READY = 1,
    CNC_STATE_RUNNING = 2,
    CNC_STATE_PAUSED = 3,
    CNC_STATE_ABORTED = 4,
    CNC_STATE_JOGGING = 5,
    CNC_STATE_HANDWHEEL = 6,
    CNC_STATE_RENDERING = 7
}

// Native records. They are used only through pointers and read at byte offsets by the data
// classes, so each is only sized to cover those offsets.
[StructLayout(LayoutKind.Sequential, Size = 93)]
public struct CNC_JOINT_CFG { }

[StructLayout(LayoutKind.Sequential, Size = 112)]
public struct CNC_TOOL_DATA { }

[StructLayout(LayoutKind.Sequential, Size = 13541)]
public struct CNC_MACHINE_CONFIG { }

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct CNC_IO_PORT_STS { }

[StructLayout(LayoutKind.Sequential, Size = 41)]
public struct CNC_JOINT_STS { }

[StructLayout(LayoutKind.Sequential, Size = 52)]
public struct CNC_POS_FIFO_DATA { }

[StructLayout(LayoutKind.Sequential, Size = 56)]
public struct CNC_GRAPH_FIFO_DATA { }

[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct CNC_POSITION { }

[StructLayout(LayoutKind.Sequential, Size = 636)]
public struct CNC_LOG_MESSAGE { }
