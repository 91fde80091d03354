// Stand-in for Excel-DNA's ExcelDna.Integration, with only the members that MyDNA uses. There is
// no Excel behind it: where Excel would have to answer, it throws instead of making up an answer.
using System;
using System.Collections.Generic;

namespace ExcelDna.Integration
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExcelFunctionAttribute : Attribute
    {
        public string Description;
        public bool IsMacroType;
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public class ExcelArgumentAttribute : Attribute
    {
        public string Name;
        public string Description;
        public bool AllowReference;
    }

    /// <summary>A reference to cells of a sheet, as Excel hands it in; one area is its own only inner reference.</summary>
    public class ExcelReference
    {
        public List<ExcelReference> InnerReferences
        {
            get { return new List<ExcelReference> { this }; }
        }
    }

    public static class XlCall
    {
        public const int xlfReftext = 146;

        public static object Excel(int xlFunction, params object[] parameters)
        {
            throw new InvalidOperationException("No Excel host: XlCall.Excel needs Excel.");
        }
    }

    public static class ExcelDnaUtil
    {
        public static object Application
        {
            get { throw new InvalidOperationException("No Excel host: ExcelDnaUtil.Application needs Excel."); }
        }
    }
}
