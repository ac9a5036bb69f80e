using System.Collections.Generic;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// One entry of a <see cref="CloudCliCommandFile"/>: a command with its positional
    /// parameters, the process that wrote it, and, once the other side has run it, its results.
    /// </summary>
    public class CloudCliCommand
    {
        /// <summary>The running number of the command in its file.</summary>
        public int Id { get; set; }

        /// <summary>The command name, e.g. "LoadProject".</summary>
        public string Name { get; set; }

        /// <summary>The parameters, in order, as text (null stays null).</summary>
        public object[] Parameters { get; set; } = new object[0];

        /// <summary>The id of the process that added the command.</summary>
        public int Sender { get; set; }

        /// <summary>The <see cref="CloudCliCommandFile"/> instance that added the command.</summary>
        public string SenderInstance { get; set; }

        /// <summary>True once the receiving side has ended the command.</summary>
        public bool Ended { get; set; }

        /// <summary>The results handed to <see cref="CloudCliCommandFile.EndCommand"/>.</summary>
        public List<string> Results { get; set; } = new List<string>();

        public override string ToString()
        {
            return $"{Id}:{Name}({string.Join(", ", Parameters)})";
        }
    }
}
