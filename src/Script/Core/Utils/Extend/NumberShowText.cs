/*
 * Formats numbers as Chinese display text. Whole numbers are written out in Chinese numerals,
 * large values are shortened with 万, 亿 or 兆, minute or second counts become hours-minutes-seconds
 * text, and fractions become percentages. The int, long, float, double and decimal extensions at
 * the end forward to these.
 */
using System;

namespace Script.Core.Utils.Extend
{
public static class NumberShowText
{
  /// <summary>
  /// 转换成中文数字
  /// </summary>
  /// <param name="n"></param>
  /// <returns></returns>
  public static string ShowChineseNum(decimal n)
  {
    // 正/负 符号标识
    string symbol = "";

    // 是否为负数
    if (n < 0)
    {
      // 标记为负数
      symbol = "负";
      // 改转为正数
      n = -1 * n;
    }

    // 最大保留 X^4-1 的数（不满足则超出数组范围）
    string num = n.ToString();
    // 中文数字
    string[] nums = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
    // 单位
    string[] units = { "", "十", "百", "千" };
    // 节
    string[] sections = { "", "万", "亿", "兆" ,"京" };
    // 返回值
    string chnStr = "";

    // 从右向左 起始位置（4位一循环，所以这是临时位置）
    int unitPos = 0;
    // 4位一组循环的起始位置
    int left4Begin = num.Length % 4;
    // 节的集合（总共可分几个节）
    int sectionLength = num.Length / 4;
    // A remainder adds one shorter leading section, so "100001" splits into "10" and "0001". The
    // input must be a whole number of at most 20 digits: every character is parsed as a digit, and
    // only five section names exist.
    if (left4Begin > 0)
    {
      // sectionLength 加 1
      sectionLength++;
    }

    // 如果有值就循环遍历
    for (int sectionIndex = sectionLength; sectionIndex > 0; sectionIndex--)
    {
      int length = 4;
      if (sectionIndex == sectionLength && left4Begin != 0)
      {
        length = left4Begin;
      }

      var section = num.Substring(unitPos, length);
      // 四位一节
      for (int i = 0; i < length; i++)
      {
        int value = Convert.ToInt32(section.Substring(i, 1));

        if (value == 0)
        {
          // A zero is written only when a nonzero digit follows in the same section and the text
          // does not already end in 零, so runs of zeros collapse to one 零 and trailing zeros
          // vanish.
          if (i < length - 1 && Convert.ToInt32(section.Substring(i + 1, 1)) > 0 && !chnStr.EndsWith(nums[value]))
          {
            chnStr += nums[value];
          }
        }
        else
        {
          // A leading 1 in the tens place is dropped, so 12 reads 十二 and not 一十二; after 零 it
          // stays, so 1010 reads 一千零一十.
          if (!((value == 1) && chnStr.Length == 0 && (i == length - 2)))//十二月
          {
            chnStr += nums[value];
          }
          // The unit depends on the digit's distance from the section's end, so the first digit of
          // a four-digit section gets 千.
          chnStr += units[length - i - 1];
        }
      }
      unitPos += length;
      // Lower sections add their 万 or 亿 only when nonzero, and the top section always adds its
      // name. Tracing 100001: "10" gives 十 plus 万, then "0001" gives 零一, so the result is 十万零一.
      if (sectionIndex < sectionLength)	// 不是最高位的一节
      {
        if (Convert.ToInt32(section) != 0)
        {
          chnStr += sections[sectionIndex - 1];
        }
      }
      else
      {
        chnStr += sections[sectionIndex - 1];
      }
    }

    if (string.IsNullOrEmpty(chnStr))
    {
      // Zero produces no digits, so it is caught here; the minus sign is added only to nonzero
      // results.
      chnStr = "零";
    }
    else
    {
      chnStr = symbol + chnStr;
    }

    return chnStr;
  }

  /// <summary>
  /// 大数值
  /// </summary>
  /// <param name="num"></param>
  /// <returns></returns>
  public static string ShowBigNum(decimal num)
  {
    // 正/负 符号标识
    string symbol = "";
    
    // 是否为负数
    if (num < 0)
    {
      // 标记为负数
      symbol = "-";
      // 改转为正数
      num = -1 * num;
    }
    
    // 将带有小数点，变为整数
    string strNeed = num.ToString("f0");
    // 小于10万
    if (num <= 99999)
    {
      return symbol + strNeed;
    }
    // 除以1万大于1
    if (num <= 99999999)
    {
      // A point goes before the last four digits and only five characters are kept, which
      // truncates: 1234567 becomes 123.4万, 12345678 becomes 1234万 once the bare point is trimmed,
      // and 100000 becomes 10.00万, because only the point is trimmed.
      strNeed = strNeed.Insert(strNeed.Length - 4, ".");
      strNeed = strNeed.Substring(0, 5);
      return symbol + strNeed.TrimEnd('.') + "万";
    }
    // 除以1亿大于1
    if (num <= 999999999999)
    {
      strNeed = strNeed.Insert(strNeed.Length - 8, ".");
      strNeed = strNeed.Substring(0, 5);
      return symbol + strNeed.TrimEnd('.') + "亿";
    }
    // 除以1兆大于1
    if (num <= 9999999999999999)
    {
      strNeed = strNeed.Insert(strNeed.Length - 12, ".");
      strNeed = strNeed.Substring(0, 5);
      return symbol + strNeed.TrimEnd('.') + "兆";
    }
   
    // Anything above sixteen nines gets this fixed text.
    return symbol + "非常多";
  }

  /// <summary>
  /// 分钟
  /// </summary>
  /// <param name="timeM"></param>
  /// <returns></returns>
  public static string ShowTimeDataMinute(double timeM)
  {
    int time_H = (int)(timeM / 60);
    timeM = timeM - time_H * 60;

    int time_M = (int)timeM;

    // Only whole minutes are shown: 135 gives 2小时15分, and 5 gives 05分.
    return (time_H > 0 ? string.Format("{0}小时", time_H) : "") + string.Format("{0:00}分", time_M);
  }

  /// <summary>
  /// 秒
  /// </summary>
  /// <param name="timeS"></param>
  /// <returns></returns>
  public static string ShowTimeDataSecond(double timeS)
  {
    double timeM = timeS / 60;
    int time_S = (int)(timeS % 60);
    int time_H = (int)(timeM / 60);
    int time_M = (int)(timeM - time_H * 60);

    // 3725 seconds gives 1小时02分05秒; a zero minute part is skipped, so 3605 gives 1小时05秒.
    return (time_H > 0 ? string.Format("{0}小时", time_H) : "") + (time_M > 0 ? string.Format("{0:00}分", time_M) : "") + string.Format("{0:00}秒", time_S);
  }
  public static string ShowChinese(this int number) => ShowChineseNum(number);
  public static string ShowText(this int number) => ShowBigNum(number);
  /// <summary>
  /// Casting a NaN, infinite or out-of-range float or double to decimal throws OverflowException.
  /// </summary>
  public static string ShowText(this float number) => ShowBigNum((decimal)number);
  public static string ShowText(this double number) => ShowBigNum((decimal)number);
  public static string ShowText(this long number) => ShowBigNum(number);
  public static string ShowText(this decimal number) => ShowBigNum(number);

  public static string ShowSecondsTime(this double seconds) => ShowTimeDataSecond(seconds);
  public static string ShowSecondsTime(this float seconds) => ShowTimeDataSecond(seconds);
  public static string ShowSecondsTime(this int seconds) => ShowTimeDataSecond(seconds);
  public static string ShowSecondsTime(this long seconds) => ShowTimeDataSecond(seconds);

  /// <summary>
  /// 将小数转换为百分比
  /// </summary>
  /// <param name="number">小数</param>
  /// <returns></returns>
  public static string ToPercentageString(this float number)
  {
    // 0.125 gives "12.5%", and 0.5 gives "50.0", which is trimmed to "50%".
    return RemoveTrailingZeros((number * 100).ToString("F1")) + "%";
  }
    
  public static string ToPercentageString(this float number,int digits)
  {
    return RemoveTrailingZeros((number * 100).ToString("F" + digits.ToString())) + "%";
  }
  // 去掉末尾的0
  private static string RemoveTrailingZeros(string input)
  {
    // Only strings with a point are trimmed, so a result such as "100" from zero digits keeps its
    // zeros.
    if (input.IndexOf('.') > 0)
    {
      input = input.TrimEnd('0').TrimEnd('.');
    }
    return input;
  }
}
}
