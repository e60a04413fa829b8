// Stand-in for the report engine (CrystalDecisions.CrystalReports.Engine): a report file with parameters, exported as text naming them or "printed" to the console.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument
    {
        private string callaza_i_path = "";
        private readonly List<KeyValuePair<string, object>> callaza_i_params = new List<KeyValuePair<string, object>>();

        private string Name { get { return Path.GetFileName(callaza_i_path); } }
        private IEnumerable<string> Params { get { return callaza_i_params.Select(p => p.Key + "=" + p.Value); } }

        public void Load(string path) { callaza_i_path = path ?? ""; callaza_i_params.Clear(); }
        public void SetParameterValue(string name, object value)
        {
            callaza_i_params.RemoveAll(p => p.Key == name);
            callaza_i_params.Add(new KeyValuePair<string, object>(name, value));
        }
        /// <summary>
        /// Writes only a text line naming the report and format, then the parameters, whereas
        /// Crystal Reports renders the report in that format.
        /// </summary>
        public void ExportToDisk(CrystalDecisions.Shared.ExportFormatType type, string file)
        {
            File.WriteAllLines(file, new[] { "REPORT " + Name + " (" + type + ")" }.Concat(Params));
        }
        public void PrintToPrinter(int copies, bool collated, int start, int end)
        {
            System.Console.Out.WriteLine("PRINT: " + Name + (callaza_i_params.Count > 0 ? " " + string.Join(" ", Params) : ""));
        }
        public void Close() { }
    }
}
