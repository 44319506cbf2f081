// Stand-in for the LF reader (filled in with the BT_LF library).
using System.Text;

namespace PenSim
{
    class LfReader : IReader
    {
        public string Answer(StringBuilder input) { string line = Program.TakeLine(input); return line == null ? null : "- 1\r"; }
    }
}
