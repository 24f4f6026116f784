/*
 * Computes whole seconds left until 23:59:59.999 of the current local day, truncated toward zero.
 */
using System;
using UnityEngine;

public class DateTimeHelper
{
    public static int TimeEndOfDay()
    {
        DateTime now = DateTime.Now;
        DateTime dateTime = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59, 999);
        return (int)(dateTime - now).TotalSeconds;
    }
}
