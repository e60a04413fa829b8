// Stand-in for the report engine's shared types (CrystalDecisions.Shared): the export formats the add-on's report view asks for.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { NoFormat = 0, CrystalReport = 1, RichText = 2, WordForWindows = 3, Excel = 4, PortableDocFormat = 5 }
}
