/*
 * Reduces integers for display. One method rounds a number down to a whole thousand, million or
 * billion. The other keeps three significant digits and adds a K, M or B suffix.
 */
using UnityEngine;

public static class StringFormats
{
    /// <summary>
    /// The number is truncated to its largest unit: 1,234,567 becomes 1,000,000 and 45,800 becomes
    /// 45,000. Numbers below 1000, including negative ones, come back unchanged.
    /// </summary>
    public static int RoundNumberToThreeDigits(int num)
    {
        int _multiplyFactor = 1;

        if (num >= 1000000000) //10^9
            _multiplyFactor = 1000000000; //10^9
        else if (num >= 1000000) //10^6
            _multiplyFactor = 1000000; //10^6
        else if (num >= 1000) //10^3
            _multiplyFactor = 1000; //10^3

        return (num / _multiplyFactor) * _multiplyFactor;
    }

    public static string AbbreviateNumber(int num)
    {
        // The value is cut to three significant digits. For 12,345, Log10 is about 4.09;
        // subtracting 2 and truncating gives 2, so the divisor is 100, num becomes 12,300 and the
        // result is "12.3K". For 0 the Max clamps to 0, giving a factor of 1.
        int _powerOfTen = (int) Mathf.Pow(10f, (int) Mathf.Max(0f, Mathf.Log10(num) - 2f));
        num = (num / _powerOfTen) * _powerOfTen;

        if (num >= 1000000000) //10^9
            return (num / 1e9).ToString("0.##") + "B";
        else if (num >= 1000000) //10^6
            return (num / 1e6).ToString("0.##") + "M";
        else if (num >= 1000) //10^3
            return (num / 1e3).ToString("0.##") + "K";
        else
            return num.ToString("#,0");
    }
}
