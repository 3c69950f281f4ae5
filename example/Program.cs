using System;

/// <summary>
/// Drives the controller as a caller of the library would: connects with the ini file named on
/// the command line, reads and sets a few things, jogs, runs one line and disconnects.
/// </summary>
class Program
{
    static Int32 Main(string[] args)
    {
        Cnc.CncApi cnc = new Cnc.CncApi();
        eCncRC rc = cnc.ConnectServer(args.Length > 0 ? args[0] : null);

        if (rc != eCncRC.CNC_RC_OK)
        {
            Console.WriteLine("ConnectServer: " + cnc.GetRCText(rc));
            return 1;
        }
        Console.WriteLine("State: " + cnc.GetStateText());

        CncMachineConfig config = cnc.GetMachineConfig();
        config.spindleNmax = 18000.0;
        cnc.SetMachineConfig(config);
        Console.WriteLine("Spindle max speed: " + cnc.GetMachineConfig().spindleNmax);

        Console.WriteLine("Jog X by 5: " + cnc.GetRCText(cnc.StartJog(0, 5.0, 1.0, 0)));
        Console.WriteLine("Run G1 Y20 Z-1 F500: " + cnc.GetRCText(cnc.RunSingleLine("G1 Y20 Z-1 F500")));
        for (Int32 joint = 0; joint < 6; joint++)
            Console.WriteLine("Joint " + joint + ": " + cnc.GetJointPos(joint));

        cnc.SetOutput(eCncIOID.CNC_IOID_OUTPUT1, 1);
        CncIOPort port = cnc.GetIOStatus(eCncIOID.CNC_IOID_OUTPUT1);
        Console.WriteLine("Output " + port.ioId + ": " + port.value);

        cnc.DisconnectServer();
        return 0;
    }
}
