// Stands in for the LCD simulator (the maker's separate program simulating one instrument): the
// settings the simulated instrument keeps in memory and the text commands of its remote
// configuration that read and write them.
using System;
using System.Collections.Generic;

namespace LcdSimulator
{
    /// <summary>
    /// "XX????" reads setting group XX: the reply is XX and the group's fields. A write is XX and
    /// the group's writable fields, and is answered like a read. A write whose fields do not fit
    /// the group's layout, or a write to a read-only group, gets "XX:err" and a code. "II????"
    /// reads the versions and the clock, "RS????" the recorder status; the recorder commands, the
    /// trigger and a clear memory are echoed.
    /// </summary>
    public class RemoteSettings
    {
        private const string Query = "????";
        private const int ErrorLayout = 0x0001;

        private class Group
        {
            public string Fields;
            public int Writable;
        }

        private readonly Dictionary<string, Group> _groups = new Dictionary<string, Group>();
        private readonly InstrumentMemory _memory;
        private string _recorder = "00";

        /// <summary>
        /// Commands that start or stop a recorder or trigger it, with the recorder code they leave
        /// running (the trigger's depends on the recorder, see Execute).
        /// </summary>
        private readonly Dictionary<string, string> _actions = new Dictionary<string, string>
        {
            { "RA0000", "01" }, { "IA0000", "02" }, { "WA0000", "04" }, { "TA0000", "08" }, { "RS0000", "00" }, { "TS0000", null }
        };

        public RemoteSettings(InstrumentMemory memory)
        {
            _memory = memory;
            // Alarms, clamps, neutral clamp, connection, events, signalling, voltage ratio and the
            // general, inrush, transient and waveform recorders. The clamp groups take only the
            // selected range (see Execute); the recorders' last field is their read-only maximum.
            Add("AL", "0001", 4);
            Add("CT", "0005,2,1001,0001,1,Flex,30A,300A,3000A!", 4);
            Add("CN", "0001,0,1001,0001,0,N clamp,10A!", 4);
            Add("CO", "01201", 5);
            Add("VE", "02300,100,100,050,1", 19);
            Add("SI", "03167,00000", 11);
            Add("VT", "0001", 0);
            Add("RE", "0,0,07,1,0:111122:O0240,N0115,A0150,O0225,00000000,00000870,00B3,00094ED0", 73);
            Add("IN", "1,0,17,0250,1,01,000F,000A,00002000", 26);
            Add("TR", "1,0,02300,0064,000A,2000", 19);
            Add("WF", "90,1,0,0400,0100,2000", 16);
        }

        private void Add(string prefix, string fields, int writable)
        {
            _groups.Add(prefix, new Group { Fields = fields, Writable = writable });
        }

        /// <summary>
        /// Length of the remote configuration command at the start of the input, 0 when the input
        /// does not start with one.
        /// </summary>
        public int GetCommandLength(string input)
        {
            string prefix = input.Substring(0, 2);
            if (input.Substring(2, 4) == Query && (_groups.ContainsKey(prefix) || prefix == "CL" || prefix == "RS" || prefix == "II"))
            {
                return 2 + Query.Length;
            }
            if (_actions.ContainsKey(input.Substring(0, 6)) || prefix == "CL")
            {
                return 6;
            }
            Group group;
            return _groups.TryGetValue(prefix, out group) && group.Writable > 0 ? 2 + group.Writable : 0;
        }

        /// <summary>
        /// Executes one command and returns the instrument's reply.
        /// </summary>
        public string Execute(string command, DateTime now)
        {
            string prefix = command.Substring(0, 2);
            string fields = command.Substring(2);

            if (_actions.ContainsKey(command))
            {
                // The trigger ends the run of a waveform, inrush or transient recorder (no capture
                // is kept here); the general recorder keeps recording.
                _recorder = _actions[command] ?? (_recorder == "01" ? _recorder : "00");
                return command;
            }
            if (prefix == "II")
            {
                return string.Format("II{0:D3},{1:D3},{2:D5},{3:X4},{4:X8}", SimulatedInstrument.HardwareVersion,
                    SimulatedInstrument.FirmwareVersion, SimulatedInstrument.BuildNumber, SimulatedInstrument.Function,
                    InstrumentMemory.UnixSeconds(now));
            }
            if (prefix == "RS")
            {
                return string.Format("RS{0},{1:X4}", _recorder, _memory.RecordCount);
            }
            if (prefix == "CL")
            {
                // Flags of the alarm, event and record lists: a read answers whether each is
                // empty (nothing to clear), a write names the lists to clear and is echoed. The
                // instrument keeps no alarm or event list of its own.
                if (fields == Query)
                {
                    return "CL011" + (_memory.RecordCount > 0 ? "0" : "1");
                }
                if (!IsClearLayout(fields))
                {
                    return prefix + ":err" + ErrorLayout.ToString("X4");
                }
                if (fields[3] == '1')
                {
                    _memory.Clear();
                }
                return command;
            }

            Group group = _groups[prefix];
            if (fields != Query)
            {
                if (!Write(prefix, group, fields))
                {
                    return prefix + ":err" + ErrorLayout.ToString("X4");
                }
            }
            return prefix + group.Fields;
        }

        private static bool IsClearLayout(string fields)
        {
            return fields.Length == 4 && fields[0] == '0' && IsFlag(fields[1]) && IsFlag(fields[2]) && IsFlag(fields[3]);
        }

        private static bool IsFlag(char c)
        {
            return c == '0' || c == '1';
        }

        /// <summary>
        /// Takes the written fields in place of the group's writable ones when they keep its
        /// layout: the same separators where it has them, letters or digits elsewhere.
        /// </summary>
        private static bool Write(string prefix, Group group, string fields)
        {
            if (prefix == "CT" || prefix == "CN")
            {
                // "0" and the selected range as three digits, which must name one of the ranges.
                int range;
                string[] parts = group.Fields.Split(',');
                if (fields[0] != '0' || !int.TryParse(fields.Substring(1), out range) || range < 0 || range >= parts.Length - 6)
                {
                    return false;
                }
                parts[1] = range.ToString();
                group.Fields = string.Join(",", parts);
                return true;
            }

            if (group.Writable == 0 || fields.Length != group.Writable)
            {
                return false;
            }
            for (int i = 0; i < fields.Length; i++)
            {
                bool separator = !char.IsLetterOrDigit(group.Fields[i]);
                if (separator ? fields[i] != group.Fields[i] : !char.IsLetterOrDigit(fields[i]))
                {
                    return false;
                }
            }
            group.Fields = fields + group.Fields.Substring(fields.Length);
            return true;
        }
    }
}
