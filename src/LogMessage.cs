/*
 * Managed copies of kernel positions, vectors, joint positions and log messages, each read from
 * native memory at fixed byte offsets. Numbers are read directly and text is taken from
 * zero-terminated byte strings. Parameterless constructors give zeroed or empty values. A log
 * message can also be built from its individual fields.
 */
using System;

/// <summary>
/// Six doubles at 8-byte steps, offsets 0 to 40, making a 48-byte native position.
/// </summary>
public class CncPosition
{
    public unsafe CncPosition(CNC_POSITION* p)
    {
        x = *(double*)p;
        y = *(double*)((IntPtr)p + 8);
        z = *(double*)((IntPtr)p + 16);
        a = *(double*)((IntPtr)p + 24);
        b = *(double*)((IntPtr)p + 32);
        c = *(double*)((IntPtr)p + 40);
    }
    public CncPosition()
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
}

public class CncVector
{
    /// <summary>
    /// Reads only the first three doubles of a native position; a, b and c are ignored.
    /// </summary>
    public unsafe CncVector(CNC_POSITION* p)
    {
        x = *(double*)p;
        y = *(double*)((IntPtr)p + 8);
        z = *(double*)((IntPtr)p + 16);
    }
    public CncVector()
    {
        x = 0.0;
        y = 0.0;
        z = 0.0;
    }
    public double x;
    public double y;
    public double z;
}

public class CncJointPosition
{
    /// <summary>
    /// Reads five consecutive doubles, so p must point to at least 40 readable bytes.
    /// </summary>
    public unsafe CncJointPosition(double* p)
    {
        m0 = *p;
        m1 = *(double*)((IntPtr)p + 8);
        m2 = *(double*)((IntPtr)p + 16);
        m3 = *(double*)((IntPtr)p + 24);
        m4 = *(double*)((IntPtr)p + 32);
    }
    public CncJointPosition()
    {
        m0 = 0.0;
        m1 = 0.0;
        m2 = 0.0;
        m3 = 0.0;
        m4 = 0.0;
    }
    public double m0;
    public double m1;
    public double m2;
    public double m3;
    public double m4;
}

public class CncLogMessage
{
    /// <summary>
    /// Native layout: code at 0, class at 4, subcode at 8, text at 12, and seven parameter names 32
    /// bytes apart from 132 to 324. It continues with seven parameter ints 4 bytes apart from 516
    /// to 540, source info at 564, function name at 594, seconds at 624 and the number at 632.
    /// </summary>
    public unsafe CncLogMessage(CNC_LOG_MESSAGE* logMsg)
    {
        Code = (eCncRC)(*(int*)logMsg);
        SubCode = *(int*)((IntPtr)logMsg + 8);
        ErrorClass = (eCncErrorClass)(*(int*)((IntPtr)logMsg + 4));
        Text = new string((sbyte*)logMsg + 12);
        SourceInfo = new string((sbyte*)logMsg + 564);
        FunctionName = new string((sbyte*)logMsg + 594);
        // Counts seconds from 1970-01-01 with an unspecified DateTime kind, so no time zone is
        // applied; for example, 86400 gives 1970-01-02 00:00:00. The result is boxed into Time.
        Time = new DateTime(1970, 1, 1).    // time base
            AddSeconds(*(long*)((IntPtr)logMsg + 624));  // seconds from timebase

        Number = *(int*)((IntPtr)logMsg + 632);
        Par1Name = new string((sbyte*)logMsg + 132);

        Par2Name = new string((sbyte*)logMsg + 164);

        Par3Name = new string((sbyte*)logMsg + 196);

        Par4Name = new string((sbyte*)logMsg + 228);

        Par5Name = new string((sbyte*)logMsg + 260);

        Par6Name = new string((sbyte*)logMsg + 292);

        Par7Name = new string((sbyte*)logMsg + 324);

        Par1Number = *(int*)((IntPtr)logMsg + 516);
        Par2Number = *(int*)((IntPtr)logMsg + 520);
        Par3Number = *(int*)((IntPtr)logMsg + 524);
        Par4Number = *(int*)((IntPtr)logMsg + 528);
        Par5Number = *(int*)((IntPtr)logMsg + 532);
        Par6Number = *(int*)((IntPtr)logMsg + 536);
        Par7Number = *(int*)((IntPtr)logMsg + 540);
    }
    /// <summary>
    /// Copies each argument as given, with no checks; time may be any boxed value type.
    /// </summary>
    public CncLogMessage(eCncRC code,
        Int32 subCode,
        eCncErrorClass errorClass,
        string text,
        string sourceInfo,
        string functionName,
        ValueType time,
        Int32 number,
        string par1Name,
        string par2Name,
        string par3Name,
        string par4Name,
        string par5Name,
        string par6Name,
        string par7Name,
        Int32 par1Number,
        Int32 par2Number,
        Int32 par3Number,
        Int32 par4Number,
        Int32 par5Number,
        Int32 par6Number,
        Int32 par7Number)
    {
        Code = code;
        SubCode = subCode;
        ErrorClass = errorClass;
        Text = text;
        SourceInfo = sourceInfo;
        FunctionName = functionName;
        Time = time;
        Number = number;
        Par1Name = par1Name;
        Par2Name = par2Name;
        Par3Name = par3Name;
        Par4Name = par4Name;
        Par5Name = par5Name;
        Par6Name = par6Name;
        Par7Name = par7Name;
        Par1Number = par1Number;
        Par2Number = par2Number;
        Par3Number = par3Number;
        Par4Number = par4Number;
        Par5Number = par5Number;
        Par6Number = par6Number;
        Par7Number = par7Number;
    }
    /// <summary>
    /// An empty entry: Code is CNC_RC_BUF_EMPTY and Time is the local clock at construction, unlike
    /// the native path, which counts from 1970.
    /// </summary>
    public CncLogMessage()
    {
        Code = eCncRC.CNC_RC_BUF_EMPTY;
        SubCode = 0;
        ErrorClass = eCncErrorClass.CNC_EC_INFO;
        Text = string.Empty;
        SourceInfo = string.Empty;
        FunctionName = string.Empty;
        Time = DateTime.Now;
        Number = 0;
        Par1Name = string.Empty;
        Par2Name = string.Empty;
        Par3Name = string.Empty;
        Par4Name = string.Empty;
        Par5Name = string.Empty;
        Par6Name = string.Empty;
        Par7Name = string.Empty;
        Par1Number = 0;
        Par2Number = 0;
        Par3Number = 0;
        Par4Number = 0;
        Par5Number = 0;
        Par6Number = 0;
        Par7Number = 0;
    }
    public eCncRC Code;           // 4      // error code
    public Int32 SubCode;        // 4      // sub code
    public eCncErrorClass ErrorClass;    // 4      // classification of error messages
    public string Text;     // 120    // error message text
    public string SourceInfo;       // 30     // source file and line
    public string FunctionName;     // 30     // function name where error occurred
    /// <summary>
    /// Holds a boxed DateTime from the native and default constructors; readers must unbox or cast
    /// it.
    /// </summary>
    public ValueType Time;           // 8    // timestamp error message
    public Int32 Number;         // 4      // incremental error number
    public string Par1Name;   // name of parameter 1
    public string Par2Name;   // name of parameter 2
    public string Par3Name;   // name of parameter 3
    public string Par4Name;   // name of parameter 4
    public string Par5Name;   // name of parameter 5
    public string Par6Name;   // name of parameter 6
    public string Par7Name;   // name of parameter 7
    public Int32 Par1Number; // value of parameter 1
    public Int32 Par2Number; // value of parameter 2
    public Int32 Par3Number; // value of parameter 3
    public Int32 Par4Number; // value of parameter 4
    public Int32 Par5Number; // value of parameter 5
    public Int32 Par6Number; // value of parameter 6
    public Int32 Par7Number; // value of parameter 7
}
