/*
 * Holds public static string fields, each set to the six digits in its own name. They are grouped
 * by a shared four-digit prefix followed by a two-digit running number. None is const or readonly.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailId
{
    /// <summary>
    /// Prefix 1002, numbers 01 through 10: ten values.
    /// </summary>
    public static string m_100201 = "100201";
    public static string m_100202 = "100202";
    public static string m_100203 = "100203";
    public static string m_100204 = "100204";
    public static string m_100205 = "100205";
    public static string m_100206 = "100206";
    public static string m_100207 = "100207";
    public static string m_100208 = "100208";
    public static string m_100209 = "100209";
    public static string m_100210 = "100210";

    /// <summary>
    /// Prefix 1003, numbers 01 through 07: seven values.
    /// </summary>
    public static string m_100301 = "100301";
    public static string m_100302 = "100302";
    public static string m_100303 = "100303";
    public static string m_100304 = "100304";
    public static string m_100305 = "100305";
    public static string m_100306 = "100306";
    public static string m_100307 = "100307";

    /// <summary>
    /// Prefix 1004, numbers 01 through 07: seven values.
    /// </summary>
    public static string m_100401 = "100401";
    public static string m_100402 = "100402";
    public static string m_100403 = "100403";
    public static string m_100404 = "100404";
    public static string m_100405 = "100405";
    public static string m_100406 = "100406";
    public static string m_100407 = "100407";

    /// <summary>
    /// Prefix 1005, numbers 01 through 05: five values.
    /// </summary>
    public static string m_100501 = "100501";
    public static string m_100502 = "100502";
    public static string m_100503 = "100503";
    public static string m_100504 = "100504";
    public static string m_100505 = "100505";

    /// <summary>
    /// Prefix 1006, numbers 01 through 11: eleven values, the largest group.
    /// </summary>
    public static string m_100601 = "100601";
    public static string m_100602 = "100602";
    public static string m_100603 = "100603";
    public static string m_100604 = "100604";
    public static string m_100605 = "100605";
    public static string m_100606 = "100606";
    public static string m_100607 = "100607";
    public static string m_100608 = "100608";
    public static string m_100609 = "100609";
    public static string m_100610 = "100610";
    public static string m_100611 = "100611";

    /// <summary>
    /// Prefix 1007, numbers 01 through 06: six values.
    /// </summary>
    public static string m_100701 = "100701";
    public static string m_100702 = "100702";
    public static string m_100703 = "100703";
    public static string m_100704 = "100704";
    public static string m_100705 = "100705";
    public static string m_100706 = "100706";

    /// <summary>
    /// Prefix 1008 has only its first entry, 01.
    /// </summary>
    public static string m_100801 = "100801";
}
