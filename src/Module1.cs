using System;

/// <summary>
/// Helpers that the data classes call.
/// </summary>
static class Module1
{
    /// <summary>
    /// The native joint configuration of a joint, or null; the same call as CncApi.SetJointConfig
    /// makes.
    /// </summary>
    public static unsafe CNC_JOINT_CFG* CncGetJointCfg(Int32 joint)
    {
        return Cnc.CncApi.CncGetJointCfg(joint);
    }

    /// <summary>
    /// Copies at most count characters of src, and at most destSize - 1, into dest and always ends
    /// dest with a zero byte; uint.MaxValue as count cuts the text to fit. A null src leaves dest
    /// empty.
    /// </summary>
    public static unsafe void strncpy_s(SByte* dest, Int32 destSize, SByte* src, uint count)
    {
        Int32 i = 0;

        if (src != null)
        {
            for (; i < destSize - 1 && i < count && src[i] != 0; i++)
                dest[i] = src[i];
        }
        dest[i] = 0;
    }
}
