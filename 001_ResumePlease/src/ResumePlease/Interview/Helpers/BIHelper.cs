/*
 * Compares a value with a per-day ceiling (day 4: 40, later days: 35, earlier days: 0). A value
 * equal to the ceiling passes, and the -1 default throws.
 */
using System;

namespace ResumePlease.Interview.Helpers
{
	public class BIHelper
	{
		public static bool DayBIInLimit(int day, float bi = -1.0f)
		{
			int limit = GetDayBILimitValue(day);
			if (bi == -1.0f)
			{
				throw new ArgumentException("bi cannot be -1");
			}
			if (bi > limit)
			{
				return false;
			}
			return true;
		}

		public static int GetDayBILimitValue(int day)
		{
			if (day == 4)
			{
				return 40;
			}
			else if (day > 4)
			{
				return 35;
			}
			return 0;
		}
	}
}
