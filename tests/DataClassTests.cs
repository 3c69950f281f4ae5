/*
 * Checks, without the native library, that the data classes read and write native records at the
 * right byte offsets. Each test allocates a zeroed block of a record's declared size, writes
 * values at fixed offsets with Marshal, wraps the pointer in a data class and compares the fields.
 * The position test reuses one block for several record views.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace Cnc.Tests
{
    /// <summary>
    /// The data classes on native records that the tests allocate and fill.
    /// </summary>
    public unsafe class DataClassTests
    {
        static IntPtr Alloc(Int32 size)
        {
            IntPtr p = Marshal.AllocHGlobal(size);
            // Zeroing matters: unwritten bytes must read as 0. The text helper depends on it for
            // terminators, and graph.pos.b and c depend on it as well.
            new Span<Byte>((void*)p, size).Clear();
            return p;
        }

        static void PutText(IntPtr p, Int32 offset, String text)
        {
            // Writes the ASCII bytes without a terminating zero; the zeroed block supplies it,
            // provided the next byte was not written.
            Byte[] bytes = Encoding.ASCII.GetBytes(text);
            Marshal.Copy(bytes, 0, p + offset, bytes.Length);
        }

        static void PutDoubles(IntPtr p, Int32 offset, params Double[] values)
        {
            Marshal.Copy(values, 0, p + offset, values.Length);
        }

        [Fact]
        public void ToolRoundTripsAndCutsDescription()
        {
            IntPtr p = Alloc(sizeof(CNC_TOOL_DATA));
            CncTool tool = new CncTool();
            tool.id = 7;
            tool.zOffset = 1.25;
            tool.xOffset = -0.5;
            tool.diameter = 6.0;
            tool.orientation = 3;
            tool.description = new String('d', 90);
            tool.Set((CNC_TOOL_DATA*)p);

            CncTool r = new CncTool((CNC_TOOL_DATA*)p);
            Assert.Equal(7, r.id);
            Assert.Equal(1.25, r.zOffset);
            Assert.Equal(-0.5, r.xOffset);
            Assert.Equal(6.0, r.diameter);
            Assert.Equal(3, r.orientation);
            // The 90 characters come back as 79, which leaves room for the zero byte that ends the
            // description.
            Assert.Equal(new String('d', 79), r.description);
            Marshal.FreeHGlobal(p);
        }

        [Fact]
        public void LogMessageReadsRecord()
        {
            IntPtr p = Alloc(sizeof(CNC_LOG_MESSAGE));
            // The log record layout is: code at 0, error class at 4, subcode at 8, text at 12,
            // seven 32-byte parameter names from 132, seven Int32 parameter numbers from 516,
            // source info at 564, function name at 594, time at 624, number at 632. The total is
            // 636 bytes.
            Marshal.WriteInt32(p, 0, (Int32)eCncRC.CNC_RC_ERR_PAR);
            Marshal.WriteInt32(p, 4, 2);
            Marshal.WriteInt32(p, 8, 17);
            PutText(p, 12, "axis out of range");
            PutText(p, 564, "cnc.c:42");
            PutText(p, 594, "Jog");
            // Written as 64-bit seconds since the Unix epoch. 86400 + 3600 is one day and one
            // hour, so the time reads as 1970-01-02 01:00:00.
            Marshal.WriteInt64(p, 624, 86400 + 3600);
            Marshal.WriteInt32(p, 632, 99);
            for (Int32 i = 0; i < 7; i++)
            {
                PutText(p, 132 + 32 * i, "par" + (i + 1));
                Marshal.WriteInt32(p, 516 + 4 * i, 100 + i);
            }

            CncLogMessage m = new CncLogMessage((CNC_LOG_MESSAGE*)p);
            Assert.Equal(eCncRC.CNC_RC_ERR_PAR, m.Code);
            Assert.Equal((eCncErrorClass)2, m.ErrorClass);
            Assert.Equal(17, m.SubCode);
            Assert.Equal("axis out of range", m.Text);
            Assert.Equal("cnc.c:42", m.SourceInfo);
            Assert.Equal("Jog", m.FunctionName);
            Assert.Equal(new DateTime(1970, 1, 2, 1, 0, 0), m.Time);
            Assert.Equal(99, m.Number);
            Assert.Equal(new String[] { "par1", "par2", "par3", "par4", "par5", "par6", "par7" },
                new String[] { m.Par1Name, m.Par2Name, m.Par3Name, m.Par4Name, m.Par5Name, m.Par6Name, m.Par7Name });
            Assert.Equal(new Int32[] { 100, 101, 102, 103, 104, 105, 106 },
                new Int32[] { m.Par1Number, m.Par2Number, m.Par3Number, m.Par4Number, m.Par5Number, m.Par6Number, m.Par7Number });
            Marshal.FreeHGlobal(p);
        }

        [Fact]
        public void PositionsReadRecords()
        {
            // Allocates the 56-byte graph record, the largest of these views, so the smaller
            // position, vector, joint and FIFO records fit inside the same block.
            IntPtr p = Alloc(sizeof(CNC_GRAPH_FIFO_DATA));
            PutDoubles(p, 0, 1.0, 2.0, 3.0, 4.0, 5.0, 6.0);
            // The move type sits right after the six doubles at offset 48, where CncPosFifoData
            // reads its type.
            Marshal.WriteInt32(p, 48, 3);

            CncPosition position = new CncPosition((CNC_POSITION*)p);
            Assert.Equal(new Double[] { 1, 2, 3, 4, 5, 6 },
                new Double[] { position.x, position.y, position.z, position.a, position.b, position.c });
            CncVector vector = new CncVector((CNC_POSITION*)p);
            Assert.Equal(new Double[] { 1, 2, 3 }, new Double[] { vector.x, vector.y, vector.z });
            CncJointPosition joints = new CncJointPosition((Double*)p);
            Assert.Equal(new Double[] { 1, 2, 3, 4, 5 },
                new Double[] { joints.m0, joints.m1, joints.m2, joints.m3, joints.m4 });
            CncPosFifoData fifo = new CncPosFifoData((CNC_POS_FIFO_DATA*)p);
            Assert.Equal(new Double[] { 1, 2, 3, 4, 5, 6 }, new Double[] { fifo.x, fifo.y, fifo.z, fifo.a, fifo.b, fifo.c });
            Assert.Equal((eCncMoveType)3, fifo.type);

            // Shifts the doubles to offset 4 and puts the type at 52 for the graph record. The
            // test expects b and c to read 0 even though 11 and 12 were written, so graph.pos
            // carries only x, y, z and a.
            PutDoubles(p, 4, 7.0, 8.0, 9.0, 10.0, 11.0, 12.0);
            Marshal.WriteInt32(p, 52, 4);
            CncGraphFifoData graph = new CncGraphFifoData((CNC_GRAPH_FIFO_DATA*)p);
            Assert.Equal(new Double[] { 7, 8, 9, 10, 0, 0 },
                new Double[] { graph.pos.x, graph.pos.y, graph.pos.z, graph.pos.a, graph.pos.b, graph.pos.c });
            Assert.Equal((eCncMoveType)4, graph.type);
            Marshal.FreeHGlobal(p);
        }
    }
}
