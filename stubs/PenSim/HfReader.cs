// Stand-in for the HF reader (filled in with the RFIDSyravoHF library).
using System.Text;

namespace PenSim
{
    class HfReader : IReader
    {
        public string Answer(StringBuilder input) { string line = Program.TakeLine(input); return line == null ? null : "[ERR]:0001\r"; }
    }
}
