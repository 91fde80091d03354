/*
 * Calls each worksheet function the way an Excel formula would, through MyDNA, and checks its text
 * result. The regex and rounding tests also call BKRegex and BKMath directly. The fixed cases
 * trace ID numbers, region names and regex matches by hand, while the random generators are
 * checked only for shape, so those tests pass for any draw.
 */
using System;
using BKCommon;
using Xunit;

namespace GaldeNex.Tests
{
    // Each function is called as an Excel formula would call it, through MyDNA.
    public class MyDNATests
    {
        /// <summary>
        /// The number has region code 110105 and birth date 19491231. Its 17th digit, 2, is even,
        /// and its check character is X.
        /// </summary>
        private const string Id = "11010519491231002X";

        [Fact]
        public void IdAgeCountsWholeYearsAndTurnsOnTheBirthday()
        {
            // The birth date is 2000-06-15, so the day before the 35th birthday still gives 34.
            // The next line gives 35 on the birthday itself.
            Assert.Equal("34", MyDNA.BK_ID_AGE("330106200006150011", "20350614"));
            Assert.Equal("35", MyDNA.BK_ID_AGE("330106200006150011", "20350615"));
            Assert.Equal("#VALUE!", MyDNA.BK_ID_AGE("33010620000615", "20350615"));
        }

        [Fact]
        public void IdGenderReadsTheSeventeenthDigit()
        {
            Assert.Equal("女", MyDNA.BK_ID_GENDER(Id));
            Assert.Equal("男", MyDNA.BK_ID_GENDER("330106200006150011"));
            // A 17-character number yields #VALUE! rather than reading its last digit. The 17th
            // digit of 330106200006150011 is 1, which is odd.
            Assert.Equal("#VALUE!", MyDNA.BK_ID_GENDER("33010620000615001"));
        }

        [Fact]
        public void IdCheckTakesTheCheckCharacterInEitherCase()
        {
            Assert.Equal("True", MyDNA.BK_ID_CHECK(Id));
            // A lowercase x passes as well. Changing X to 1, moving X into the 17th place, or
            // adding a 19th character each fail.
            Assert.Equal("True", MyDNA.BK_ID_CHECK(Id.ToLower()));
            Assert.Equal("False", MyDNA.BK_ID_CHECK("110105194912310021"));
            Assert.Equal("False", MyDNA.BK_ID_CHECK("1101051949123100X1"));
            Assert.Equal("False", MyDNA.BK_ID_CHECK(Id + "0"));
        }

        [Fact]
        public void GradeGreets()
        {
            Assert.Equal("Hello 123,张三", MyDNA.BK_GRADE("张三"));
        }

        [Fact]
        public void RandomNameIsASurnameAndTwoCharacters()
        {
            // The result must be one surname character followed by exactly two given-name
            // characters.
            Assert.Matches(@"^\p{IsCJKUnifiedIdeographs}{3}$", MyDNA.BK_RAND_NAME());
        }

        [Fact]
        public void RandomIdCardPassesTheCheckAndHasAPlace()
        {
            string id = MyDNA.BK_RAND_IDCARD();
            Assert.Equal(18, id.Length);
            Assert.Equal("True", MyDNA.BK_ID_CHECK(id));
            Assert.NotEqual("#VALUE!", MyDNA.BK_ID_ATT(id));
            // ParseExact throws on an impossible date and fails the test. Characters 6 to 13 are
            // the birth date that SJ_ID places after the 4-digit city and 2-digit county.
            DateTime.ParseExact(id.Substring(6, 8), "yyyyMMdd", null);
        }

        [Fact]
        public void RandomEducationIsALevel()
        {
            Assert.Contains(MyDNA.BK_RAND_EDUCATION(), new[] { "小学", "初中", "高中", "中专", "大专", "本科", "硕士", "博士" });
        }

        [Fact]
        public void RandomProvinceIsAProvince()
        {
            // Every 2-digit name in the region table must end in one of these suffixes.
            Assert.Matches("^.+(省|市|自治区|特别行政区)$", MyDNA.BK_RAND_PROVINCE());
        }

        [Fact]
        public void RandomPhoneIsAnElevenDigitMobileNumber()
        {
            Assert.Matches(@"^1[3-9]\d{9}$", MyDNA.BK_RAND_PHONE());
        }

        [Fact]
        public void IdAttributionNamesProvinceAndPrefecture()
        {
            Assert.Equal("浙江省杭州市", MyDNA.BK_ID_ATT("330106199001011234"));
            Assert.Equal("北京市", MyDNA.BK_ID_ATT(Id));
            // This case depends on the table having no 3399 entry.
            Assert.Equal("#VALUE!", MyDNA.BK_ID_ATT("339906199001011234"));
            Assert.Equal("#VALUE!", MyDNA.BK_ID_ATT("3301"));
            Assert.Equal("#VALUE!", MyDNA.BK_ID_ATT(null));
        }

        [Fact]
        public void ProvinceOfACityWithOrWithoutItsSuffix()
        {
            Assert.Equal("浙江省", MyDNA.BK_GET_PROVINCE("杭州"));
            Assert.Equal("浙江省", MyDNA.BK_GET_PROVINCE("杭州市"));
            Assert.Equal("吉林省", MyDNA.BK_GET_PROVINCE("延边"));
            // 杭 leaves the suffix 州市, which is not in Suffixes. 延边 passes because its remainder
            // ends in 自治州.
            Assert.Equal("#VALUE!", MyDNA.BK_GET_PROVINCE("杭"));
            Assert.Equal("#VALUE!", MyDNA.BK_GET_PROVINCE("火星"));
        }

        [Fact]
        public void RegexFunctionsAnswerWithoutAPermission()
        {
            // With the variable unset, getAuth returns at once and adds no permission.
            Environment.SetEnvironmentVariable("BK_USER_CENTER", null);
            Assert.Equal("请在用户中心确认权限", MyDNA.BK_REGEX_STRING("a1", @"\d"));
            Assert.Equal("请在用户中心确认权限", MyDNA.BK_REGEX_REPLACE("a1", @"\d", "#"));
        }

        [Fact]
        public void RegexStringTakesGroupAndIndex()
        {
            Assert.Equal("1,22,333", BKRegex.RegexString("a1b22c333", @"\d+", 0, 0));
            Assert.Equal("22", BKRegex.RegexString("a1b22c333", @"\d+", 0, 2));
            // There are three matches, so index 4 is past the end and gives "".
            Assert.Equal("", BKRegex.RegexString("a1b22c333", @"\d+", 0, 4));
            Assert.Equal("a,b", BKRegex.RegexString("a=1;b=2", @"(\w)=\d", 1, 0));
        }

        [Fact]
        public void RegexReplaceReplacesEveryMatch()
        {
            Assert.Equal("a#b#", BKRegex.RegexReplace("a1b22", @"\d+", "#"));
        }

        [Fact]
        public void RoundBankRoundsHalfToEvenOnTheNumberAsTyped()
        {
            // As a decimal, 2.675 rounds its odd 7 up to 2.68, and 2.665 keeps its even 6.
            // Likewise 2.5 gives 2 and 3.5 gives 4.
            Assert.Equal(2.68, MyDNA.BK_ROUND_BANK(2.675, 2));
            Assert.Equal(2.66, MyDNA.BK_ROUND_BANK(2.665, 2));
            Assert.Equal(2.0, MyDNA.BK_ROUND_BANK(2.5));
            Assert.Equal(4.0, MyDNA.BK_ROUND_BANK(3.5));
        }

        [Fact]
        public void LunarAsksTheServiceWithoutAMessageBox()
        {
            // A message box can't be shown here and would throw PlatformNotSupportedException.
            Assert.IsNotType<PlatformNotSupportedException>(Record.Exception(() => MyDNA.BK_LUNAR(45000, 0)));
        }

        [Fact]
        public void ScoreDetailAnswersAValueThatIsNotARange()
        {
            // A plain string is passed here instead of an ExcelReference.
            Assert.Equal("传入的非单元格区域", MyDNA.BK_SCORE_DETAIL("A1:B2", 1));
        }
    }
}
