using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace MLDockLib
{
    /// <summary>
    /// Every Write or WriteLine becomes its own line prefixed with local time as MMddHHmmss. The
    /// "u" pattern appends Z without converting to UTC, and removing four characters drops the
    /// year. The line is written through Write: TextWriter.WriteLine(string) calls Write(string)
    /// on some runtimes (Mono), which would come back here.
    /// </summary>
    public class DebugConsole : StreamWriter
    {
        public DebugConsole(string path) : base(path)
        {
            
        }
        public DebugConsole(Stream stream, Encoding encoding) : base(stream, encoding)
        {

        }
        
        public override void Write(string value)
        {
            base.Write(DateTime.Now.ToString("u").Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "").Remove(0, 4) + " " + value + this.NewLine);
        }
        public override void WriteLine(string value)
        {
            base.Write(DateTime.Now.ToString("u").Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "").Remove(0, 4) + " " + value + this.NewLine);
        }

    }
}
