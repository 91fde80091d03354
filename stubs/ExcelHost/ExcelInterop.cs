// Stand-in for Microsoft.Office.Interop.Excel: only the members of Excel's COM types that MyDNA
// uses. Nothing implements them here; Excel does on Windows.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
    }

    public interface Range
    {
        object Value { get; }
        object get_Value(object RangeValueDataType = null);
        int Column { get; }
        dynamic Worksheet { get; }
    }
}
