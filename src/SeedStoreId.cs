/*
 * Holds eleven public static strings, each set to the digits in its own name. They are not const
 * or readonly, so any assignment changes them for every reader.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeedStoreId
{
 
    public static string m_1001 = "1001";
    public static string m_1009 = "1009";
    public static string m_1008 = "1008";
    public static string m_1010 = "1010";
    public static string m_1007 = "1007";
    public static string m_1006 = "1006";
    public static string m_1002 = "1002";
    public static string m_1004 = "1004";
    public static string m_1005 = "1005";
    public static string m_1011 = "1011";
    public static string m_1003 = "1003";
   
}
