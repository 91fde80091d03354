using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace BKCommon
{
    /// <summary>Random sample data: names, ID numbers, education levels, provinces and phone numbers.</summary>
    public static class MyRandom
    {
        private static readonly Random Rnd = new Random();
        private const string XingShi = "王李张刘陈杨黄赵吴周徐孙马朱胡郭何高林罗郑梁谢宋唐许韩冯邓曹彭曾肖田董袁潘于蒋蔡余杜叶程苏魏吕丁任沈姚卢姜崔钟谭陆汪范金石廖贾夏韦方白邹孟熊秦邱江尹薛段雷侯龙史陶黎贺顾毛郝龚邵万钱严武戴莫孔向汤";
        private const string MingZi = "伟芳娜秀英敏静丽强磊军洋勇艳杰娟涛明超霞平刚桂华建国文辉玉兰志红梅鹏飞宇浩然欣怡佳琪子涵雨轩思婷晨阳俊博嘉诚天佑梓萱雅丹凯瑞婉清";
        private static readonly string[] XueLi = { "小学", "初中", "高中", "中专", "大专", "本科", "硕士", "博士" };

        /// <summary>A common surname and n given-name characters.</summary>
        public static string SJ_XingMing(int n)
        {
            string name = Conversions.ToString(XingShi[Rnd.Next(XingShi.Length)]);
            for (int i = 1; i <= n; i++)
            {
                name += Conversions.ToString(MingZi[Rnd.Next(MingZi.Length)]);
            }
            return name;
        }

        /// <summary>
        /// A prefecture-level code from the region table and a county number, a birth date from
        /// 1950 to 2005, three sequence digits, and the check character that BK_ID_CHECK accepts.
        /// </summary>
        public static string SJ_ID()
        {
            List<string> cities = IDCard.Regions.Keys.Where(code => code.Length == 4).ToList();
            // 20454 days run from 1950-01-01 to 2005-12-31.
            string id = cities[Rnd.Next(cities.Count)] + Strings.Format(Rnd.Next(1, 10), "00")
                + Strings.Format(new DateTime(1950, 1, 1).AddDays(Rnd.Next(20454)), "yyyyMMdd")
                + Strings.Format(Rnd.Next(1, 1000), "000");
            return id + "0123456789X".First(check => GaldeNex.MyDNA.BK_ID_CHECK(id + check) == "True");
        }

        public static string SJ_xueli()
        {
            return XueLi[Rnd.Next(XueLi.Length)];
        }

        public static string SJ_shengfen()
        {
            List<string> provinces = IDCard.Regions.Where(region => region.Key.Length == 2).Select(region => region.Value).ToList();
            return provinces[Rnd.Next(provinces.Count)];
        }

        /// <summary>An 11-digit mobile number: 1, a second digit from 3 to 9, and nine more digits.</summary>
        public static string SJ_phone()
        {
            return "1" + Conversions.ToString(Rnd.Next(3, 10)) + Strings.Format(Rnd.Next(1000000000), "000000000");
        }
    }
}
