/*
 * Provides Excel worksheet functions through Excel-DNA: reading age, gender, checksum and place of
 * origin from Chinese ID numbers; writing an amount as uppercase RMB text; random test data; lunar
 * dates from a web service; per-cell score summaries; regex extract and replace behind a
 * permission lookup; and half-to-even rounding. Most functions return text, and bad input gives
 * the plain string "#VALUE!" rather than an Excel error value. BK_SCORE_DETAIL relies on two
 * private helpers: ReferenceToRange turns an Excel-DNA reference into a late-bound Interop Range,
 * and Num2Char turns a column number into letters. Several functions only pass their arguments on
 * to BKCommon classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ExcelDna.Integration;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Collections;

using Microsoft.Office.Interop.Excel;
using System.Net;
using Newtonsoft.Json.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel.Design;
using InteropType = Microsoft.Office.Interop.Excel;

namespace GaldeNex
{
    public static class MyDNA
    {
       /// <summary>
       /// COM object created from a fixed class ID when the class is first used; BK_RMB reads its
       /// WorksheetFunction to call TEXT late-bound.
       /// </summary>
       static object xls = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
       static InteropType.Application xlsApp = (InteropType.Application)ExcelDnaUtil.Application;

        [ExcelFunction(Description = "从身份证中计算年龄，精确到日")]
        public static string BK_ID_AGE([ExcelArgument(Name = "单元格", Description = "选择身份证所处的单元格")] string value,
             [ExcelArgument(Name = "自定义日期", Description = "自定义截止日期（如：20350901）")] string cutoff = "")
        {

            DateTime cutoffDate;
            if (string.IsNullOrEmpty(cutoff))
            {
                cutoffDate = DateAndTime.Now;
            }
            else
            {
                // An eight-digit cutoff such as 20350901 is read as an integer, formatted
                // "2035-09-01" and parsed as a date; a cutoff that is not numeric makes ToInteger
                // throw.
                cutoffDate = Conversions.ToDate(Strings.Format(Conversions.ToInteger(cutoff), "0000-00-00"));
            }
            if (value != null)
            {
                value = value.Trim();
                // A 15-digit number has a yyMMdd birth date of the 1900s, so "19" is put before it.
                if (value.Length == 15)
                {
                    value = value.Substring(0, 6) + "19" + value.Substring(6);
                }
                // After the 15-digit padding, the year is at characters 6–9, the month at 10–11
                // and the day at 12–13.
                if (value.Length > 14)
                {
                    int y = Conversions.ToInteger(value.Substring(6, 4));
                    int m = Conversions.ToInteger(value.Substring(10, 2));
                    int d = Conversions.ToInteger(value.Substring(12, 2));
                    int curY = Conversions.ToInteger(Strings.Format(cutoffDate, "yyyy"));
                    int curM = Conversions.ToInteger(Strings.Format(cutoffDate, "MM"));
                    int curD = Conversions.ToInteger(Strings.Format(cutoffDate, "dd"));

                    int age = curY - y;

                    // An age is one less before the birthday in the cutoff year: a birth on
                    // 1990-09-15 with cutoff 2035-09-01 gives 2035 − 1990 = 45, and because the
                    // month matches and 1 < 15 the result is 44.
                    if (curM < m | (curM == m & curD < d))
                    {
                        age -= 1;
                    }

                    return Conversions.ToString(age);
                }
                else
                {
                    return "#VALUE!";
                }
            }
            else
            {
                return "#VALUE!";
            }
        }



        [ExcelFunction(Description = "从身份证中计算性别")]
        public static string BK_ID_GENDER([ExcelArgument(Name = "单元格", Description = "选择身份证所处的单元格")] string value)
        {
            if (value != null)
            {
                value = value.Trim();
                // The 17th character (index 16) decides gender: odd gives "男", even gives "女";
                // anything shorter than 18 characters is rejected.
                if (value.Length > 17)
                {
                    if (Conversions.ToInteger(value.Substring(16, 1)) % 2 == 1)
                    {
                        return "男";
                    }
                    else
                    {
                        return "女";
                    }

                }
                else
                {
                    return "#VALUE!";
                }
            }
            else
            {
                return "#VALUE!";

            }
        }


        [ExcelFunction(Description = "校验身份证是否正确")]
        public static string BK_ID_CHECK([ExcelArgument(Name = "单元格", Description = "选择身份证所处的单元格")] string idCard)
        {

            int[] Wi;
            int i, S;
            char Y;
            string sIDCard;
            int nLength;

            // Results are the strings "True" or "False" from Conversions.ToString, and only an
            // 18-character input can pass.
            sIDCard = idCard.ToString().Trim();
            nLength = sIDCard.Length;
            if (nLength == 18)            //18位身份证
            {
                //检验身份证的前17位是否全为数字
                i = 0;
                // The first 17 characters must all be digits before any weight is applied.
                do
                {
                    if (char.IsDigit(sIDCard[i]) == false)
                    {
                        return Conversions.ToString(false);
                    }
                    i = checked(i + 1);
                }
                while (i <= 16);
                Wi = new int[] { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 }; //17位加权因子
                S = 0;
                i = 0;
                do
                {
                    S = checked(S + int.Parse(Conversions.ToString(sIDCard[i])) * Wi[i]);
                    i = checked(i + 1);
                }
                while (i <= 16);
                int M;
                // The weighted digit sum modulo 11 selects the expected check character: 0→'1',
                // 1→'0', 2→'X', otherwise 12 − M, so M = 3 expects '9' and M = 10 expects '2'.
                M = S % 11;
                //检验位的检验
                if (M == 0)
                {
                    Y = '1';
                }
                else if (M == 1)
                {
                    Y = '0';
                }
                else if (M == 2)
                {
                    Y = 'X';
                }
                else
                {
                    Y = Conversions.ToChar(checked(12 - M).ToString());
                }
                // UCase on the last character lets a lowercase 'x' match an expected 'X'.
                if (Strings.UCase(sIDCard[17]) != Y)
                {
                    return Conversions.ToString(false);
                }
                else
                {
                    return Conversions.ToString(true);
                }
            }
            else
            {
                return Conversions.ToString(false);
            }
        }


        [ExcelFunction(Description = "统计成绩中各等级的数量")]
        public static string BK_GRADE(string name)
        {
            // Returns the argument after a fixed prefix, so "A" gives "Hello 123,A".
            return "Hello 123," + name;
        }

        [ExcelFunction(Description = "人民币小写转大写")]
        public static string BK_RMB([ExcelArgument(Name = "单元格", Description = "选择小写金额所在的单元格")] decimal amount)
        {
            amount = Conversions.ToDecimal(Conversion.Val(amount));
            // TEXT with the "[DBNum2]" format writes the digits as uppercase Chinese numerals. The
            // copy-back flag on the first argument lets a late-bound call hand a changed amount
            // back into the variable.
            object worksheetFunction = NewLateBinding.LateGet(xls, null, "WorksheetFunction", new object[0], null, null, null);
            object[] args = new object[2] { amount, "[DBNum2]" };
            bool[] CopyBack = new bool[2] { true, default };
            object RMB = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(worksheetFunction, null, "Text", args, null, null, CopyBack));
            if (CopyBack[0])
                amount = (decimal)Conversions.ChangeType(RuntimeHelpers.GetObjectValue(args[0]), typeof(decimal));
            // A leading minus sign becomes "负" so negative amounts read as words.
            RMB = RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(RMB, null, "Replace", new object[2] { "-", "负" }, null, null, null));
            // A whole amount gets "元整" appended and needs no point handling.
            if (decimal.Compare(amount, Conversion.Fix(amount)) == 0)
            {
                RMB = Operators.ConcatenateObject(RMB, "元整");
            }
            else
            {
                // The 1-based position of the decimal point; after the point is replaced by "元",
                // the first num characters run up to and include "元".
                int num = Strings.InStr(Conversions.ToString(RMB), ".", CompareMethod.Binary);
                RMB = Strings.Replace(Conversions.ToString(RMB), ".", "元", 1, -1, CompareMethod.Binary);
                // If amount × 10 is whole, there is a single decimal digit, and "角" follows it
                // directly.
                if (decimal.Compare(decimal.Multiply(amount, 10M), Conversion.Fix(decimal.Multiply(amount, 10M))) == 0)
                {
                    RMB = Operators.ConcatenateObject(RMB, "角");
                }
                else
                {
                    // Otherwise the result keeps the text through "元", the first digit after it
                    // plus "角", and the final character plus "分". With two decimal places, as in
                    // 12.34, the final character is the second decimal digit.
                    RMB = Strings.Left(Conversions.ToString(RMB), num) + Strings.Mid(Conversions.ToString(RMB), checked(num + 1), 1) + "角" + Strings.Right(Conversions.ToString(RMB), 1) + "分";
                }
            }

            return Conversions.ToString(RMB);
        }

        [ExcelFunction(Description = "随机生成姓名")]
        public static string BK_RAND_NAME()
        {
            // The argument 2 is passed straight to SJ_XingMing.
            return Conversions.ToString(BKCommon.MyRandom.SJ_XingMing(2));
        }

        [ExcelFunction(Description = "随机生成身份证")]
        public static string BK_RAND_IDCARD()
        {
            return BKCommon.MyRandom.SJ_ID();
        }

        [ExcelFunction(Description = "随机生成学历")]
        public static string BK_RAND_EDUCATION()
        {
            return BKCommon.MyRandom.SJ_xueli();
        }

        [ExcelFunction(Description = "随机生成省份")]
        public static string BK_RAND_PROVINCE()
        {
            return BKCommon.MyRandom.SJ_shengfen();
        }

        [ExcelFunction(Description = "随机生成手机号")]
        public static string BK_RAND_PHONE()
        {
            return BKCommon.MyRandom.SJ_phone();
        }

        [ExcelFunction(Description = "身份证归属地")]
        public static string BK_ID_ATT([ExcelArgument(Name = "单元格", Description = "选择身份证所处的单元格")] string id)
        {
            // The ID is passed on untrimmed and unchecked.
            return BKCommon.IDCard.GetAtt(id);
        }

        [ExcelFunction(Description = "日期新历和农历转换（需要网络）")]
        public static string BK_LUNAR([ExcelArgument(Name = "单元格", Description = "选择日期所处的单元格")] int Day,
            [ExcelArgument(Name = "转换类型", Description = "0或1")] int Type)
        {
            // Excel's serial 1 is 1900-01-01 and counts a 1900-02-29 that never was, so from
            // 1900-03-01 on, day Day - 1 of January 1900 is the date.
            string date = Strings.Format(DateAndTime.DateSerial(1900, 1, checked(Day - 1)), "yyyy-MM-dd");
            // ServicePointManager settings apply to the whole process, so every later request made
            // by the add-in also uses TLS 1.2 and Expect: 100-continue.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            WebClient client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded; charset=UTF-8";
            client.Headers[HttpRequestHeader.AcceptCharset] = "utf-8";
            // The form body carries the date as yyyy-MM-dd and the type as a number, e.g. Day 61
            // sends "date=1900-03-01&type=0".
            string form = "date=" + date + "&type=" + Conversions.ToString(Type);
            // The POST runs synchronously inside the cell calculation; a network error or a
            // response that is not JSON throws rather than returning "转换失败".
            JObject jobj = JObject.Parse(client.UploadString("https://api.toolkk.com/api/date/lunar", form));
            // Only a response code of 200 returns data.lunar_date; any other code returns the
            // failure text.
            if (Conversions.ToDouble(jobj["code"].ToString()) == 200.0)
            {
                return (string)jobj["data"]["lunar_date"];
            }
            else
            {
                return "转换失败";
            }
        }

        /// <summary>
        /// IsMacroType together with AllowReference makes Excel pass an ExcelReference and allows
        /// the xlfReftext calls in ReferenceToRange.
        /// </summary>
        [ExcelFunction(Description = "得分详情汇总", IsMacroType = true)]
        public static string BK_SCORE_DETAIL([ExcelArgument(Name = "单元格区域", Description = "数据所在的区域", AllowReference = true)] object arg,
            [ExcelArgument(Name = "行号（数值）", Description = "标题所在的行号")] int row)
        {
            // Literal values or arrays arrive as other types and get the message in place of a
            // summary.
            if (arg is ExcelReference)
            {
                StringBuilder str = new StringBuilder(); //用来拼接结果
                object ranges = ReferenceToRange((ExcelReference)arg); //把传进来的ExcelReference类型数据转成Range类型
                foreach (Microsoft.Office.Interop.Excel.Range cell in (IEnumerable)ranges)
                {
                    object val = cell.Value; //当前单元格的值
                    // Empty cells and cells equal to 0 are left out of the summary.
                    if (Conversions.ToBoolean(Operators.AndObject(val != null, Operators.CompareObjectNotEqual(val, 0, false))))
                    {
                        // Positive values get an explicit "+", and negative values keep their own
                        // minus sign, so every entry shows its sign.
                        if (Operators.ConditionalCompareObjectGreater(cell.Value, 0, false))
                        {
                            val = Operators.ConcatenateObject("+", cell.Value);
                        }
                        else
                        {
                            val = cell.get_Value();
                        }
                        // The header is read from the same column in the given row of the cell's
                        // own sheet.
                        var headerCell = cell.Worksheet.Range[Operators.ConcatenateObject(Num2Char(cell.Column), row)]; //抬头文字所在的单元格
                        // Each entry is the header text followed by the signed value, e.g. header
                        // "Q1" and value 5 give "Q1+5", and entries are separated by commas.
                        str.Append(Operators.ConcatenateObject(headerCell.Value, val)).Append(",");
                    }
                }
                if (str.Length > 0)
                {
                    // Drops the trailing comma; an area with no nonzero cells returns an empty
                    // string.
                    str.Length -= 1;
                }
                return str.ToString();
            }
            else
            {
                return "传入的非单元格区域";
            }
        }

        [ExcelFunction(Description = "根据城市查省份")]
        public static string BK_GET_PROVINCE([ExcelArgument(Name = "单元格", Description = "选择城市所在单元格")] string Name)
        {
            string msg = BKCommon.NetWork.GetCity(Name);
            // A null lookup result becomes the "#VALUE!" string; any other text is returned as it
            // stands.
            if (msg == null)
            {
                return "#VALUE!";
            }
            else
            {
                return msg;
            }
        }

        [ExcelFunction(Description = "正则提取文字中的字符串")]
        public static string BK_REGEX_STRING([ExcelArgument(Name = "原始数据*", Description = "可以输入单元格坐标")] string Text,
            [ExcelArgument(Name = "正则表达式*", Description = "请输入正则表达式")] string Rule,
            [ExcelArgument(Name = "是否只匹配组", Description = "默认为0，匹配组则为1")] int Group = 0,
            [ExcelArgument(Name = "第几个结果", Description = "请填数字")] int Index = 0)
        {
            // Permissions are fetched only while the dictionary is empty, so the first call loads
            // them for later calls.
            if (BKCommon.Auth.Auths.Count == 0)
            {
                BKCommon.Auth.getAuth();
            }
            int value = 0;
            // Only the presence of the key matters; the stored number is read but never used.
            if (!BKCommon.Auth.Auths.TryGetValue("BK_REGEX_STRING", out value))
            {
                return "请在用户中心确认权限";
            }
            return BKCommon.BKRegex.RegexString(Text, Rule, Group, Index);
        }

        [ExcelFunction(Description = "正则替换文字中的字符串")]
        public static string BK_REGEX_REPLACE([ExcelArgument(Name = "原始内容", Description = "可以输入单元格坐标")] string Text, 
            [ExcelArgument(Name = "正则表达式", Description = "请输入正则表达式")] string Rule, 
            [ExcelArgument(Name = "替换成什么", Description = "请输入替换后的内容")] string Replacement)
        {
            if(BKCommon.Auth.Auths.Count == 0)
            {
                BKCommon.Auth.getAuth();
            }
            int value = 0;
            // Access for replacement is looked up under the same BK_REGEX_STRING entry as
            // extraction.
            if (!BKCommon.Auth.Auths.TryGetValue("BK_REGEX_STRING", out value))
            {
                return "请在用户中心确认权限";
            }
            return BKCommon.BKRegex.RegexReplace(Text, Rule, Replacement);
        }

        [ExcelFunction(Description = "奇进偶舍，四舍六入五成双")]
        public static double BK_ROUND_BANK([ExcelArgument(Name = "数值", Description = "请输入带小数的数值")] double Number,
            [ExcelArgument(Name = "保留位数", Description = "默认不保留小数")] int DecimalPlaces = -1)
        {
            // The default of -1 is passed on unchanged, and RoundBank decides what it means.
            return BKCommon.BKMath.RoundBank(Number, DecimalPlaces);
        }

        private static object ReferenceToRange(ExcelReference xlRef)
        {
            // xlfReftext with true yields A1-style text that includes the sheet name for the first
            // area.
            string bref = Conversions.ToString(XlCall.Excel(XlCall.xlfReftext, xlRef.InnerReferences[0], true));
            for (int i = 1; i < xlRef.InnerReferences.Count; i++)
            {
                string nextRef = Conversions.ToString(XlCall.Excel(XlCall.xlfReftext, xlRef.InnerReferences[i], true));
                // LastIndexOf is 0-based and Mid is 1-based, so +2 starts just after "!". Later
                // areas are added without a sheet name and are therefore read on the first area's
                // sheet.
                bref = bref + "," + Strings.Mid(nextRef, checked(nextRef.LastIndexOf("!") + 2));
            }

            // Range with a comma-joined address list returns one Range spanning all areas, which
            // the caller enumerates cell by cell.
            object range = NewLateBinding.LateGet(ExcelDnaUtil.Application, null, "Range", new object[1] { bref }, null, null, null);

            return RuntimeHelpers.GetObjectValue(range);   //返回Range类型数据
        }


        private static object Num2Char(object iColumn)//数字转字母
        {
            string result = "";
            // Bijective base-26: 28 gives (27 mod 26) + 65 = 'B', then 27 \ 26 = 1 gives 'A', so
            // "AB". Zero or a negative column gives an empty string.
            while (Operators.ConditionalCompareObjectGreater(iColumn, 0, false))
            {
                result = Conversions.ToString(Strings.Chr(Conversions.ToInteger(
                         Operators.AddObject(Operators.ModObject(
                         Operators.SubtractObject(iColumn, 1), 26), 65)))) + result;
                iColumn = Operators.IntDivideObject(
                          Operators.SubtractObject(iColumn, 1), 26);
            }
            return result;
        }

    }
}
