using System.IO;
using Xunit;

namespace CALLAZA.Tests
{
    public class PaymentTests
    {
        [Fact]
        public void Explore()
        {
            CALLAZA_Client c = new CALLAZA_Client();
            var sb = new System.Text.StringBuilder();
            foreach (string cmd in File.ReadAllLines("/tmp/pt/session.txt"))
            {
                if (cmd.Trim() == "" || cmd.StartsWith("#")) continue;
                if (cmd.StartsWith("wait ")) { System.Threading.Thread.Sleep(int.Parse(cmd.Substring(5))); continue; }
                sb.Append("> " + cmd + "\n" + c.Do(cmd) + "\n");
                File.WriteAllText("/tmp/pt/out.txt", sb.ToString());
            }
        }
    }
}
