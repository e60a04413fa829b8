using System;
using System.IO;
using Xunit;
namespace CALLAZA.Tests
{
    public class ScratchX
    {
        [Fact]
        public void Explore()
        {
            var c = new CALLAZA_Client();
            var o = new System.Text.StringBuilder();
            o.AppendLine(c.Do("menu CALLAZA_QM_CALLAZA_FDNASX", "show"));
            o.AppendLine(c.Do("sql SELECT * FROM \"@CALLAZA_ABNAS\""));
            o.AppendLine(c.Do("close", "menu WELRILIO_KB_CALLAZA_FDNAS", "show"));
            o.AppendLine(c.Do("sql SELECT Code, U_WELRILIO_AVI1, U_WELRILIO_AVI2 FROM \"@WELRILIO_BNAS\""));
            o.AppendLine(c.Do("sql SELECT * FROM \"@WELRILIO_BMODUL\""));
            File.WriteAllText("/tmp/explore.txt", o.ToString());
        }
    }
}
