/*
 * Collects statistics for six colours numbered 1 to 6: best time, average time, completed runs and
 * success rate. The data comes either from PlayerPrefs or from a world table of fields separated
 * by tabs and newlines. A caller runs FillWithLocalStats, or SetStatsRaw followed by
 * FillWithWorldStats. The fill sets the localStats flag and rebuilds the four per-colour arrays
 * that the OfColor getters and the ColorOrder rankings read. The overall getters instead use the
 * same flag to pick PlayerPrefs or the parsed world arrays. Utility.GetColorFromNumber turns
 * colour numbers into PlayerPrefs key prefixes.
 */
using UnityEngine;
using System.Globalization;

public class StatsObject
{
	/// <summary>
	/// Held by SetStatsRaw until FillWithWorldStats parses it; while it is null, parsing is skipped
	/// and the world arrays keep their earlier values.
	/// </summary>
	private string worldStatsRaw;	
	/// <summary>
	/// Seven slots: index 0 holds the overall best and indexes 1 to 6 hold colours 1 to 6, so
	/// colour c sits at index c, not c-1.
	/// </summary>
	private float[] worldBestTime;
	private float[] worldTotalTime;
	private int[] worldTotalFinish;
	private int[] worldTotalTry;
	/// <summary>
	/// Selects what the overall getters and GetTotalFinishOfColor read: PlayerPrefs when true, the
	/// parsed world arrays when false.
	/// </summary>
	private bool localStats = false;

	/// <summary>
	/// Per-colour arrays indexed by colour minus one; they hold zeros until a Fill call, and zero
	/// also marks a colour with no data.
	/// </summary>
	private float[] bestTimes = new float[6];
	private float[] averageTimes = new float[6];
	private int[] completedRuns = new int[6];
	private float[] successRates = new float[6];

	public StatsObject()
	{
		worldBestTime = new float[7];		
		worldTotalTime = new float[6];
		worldTotalFinish = new int[6];
		worldTotalTry = new int[6];
	}

	/// <summary>
	/// The fresh zeroed arrays matter on the local path, which writes bestTimes only for colours
	/// found on the leaderboard.
	/// </summary>
	private void ClearStats()
	{
		bestTimes = new float[6];
		averageTimes = new float[6];
		completedRuns = new int[6];
		successRates = new float[6];
	}

	public void FillWithLocalStats()
	{
		localStats = true;
		ClearStats();
		
		FillLocalBestTimeColorPosition();
		FillLocalAverageScoreCompletedRunsAndSuccesRate();
	}

	public float GetBestTime()
	{
		if(localStats)
		{
			// The local overall best is the time stored for leaderboard entry 1.
			return PlayerPrefs.GetFloat("1Time");
		}
		return worldBestTime[0];
	}
	
	/// <summary>
	/// Weighted by runs rather than a mean of per-colour averages: 30 s over 2 finishes plus 90 s
	/// over 1 finish gives 120/3 = 40, not 37.5.
	/// </summary>
	public float GetAverageTime()
	{
		float totalTime = 0.0f;
		int totalFinished = 0;

		for(int i = 0; i < 6; i++)
		{
			if(localStats)
			{
				totalTime += PlayerPrefs.GetFloat(Utility.GetColorFromNumber(i+1) + "totalTime");
				totalFinished += PlayerPrefs.GetInt(Utility.GetColorFromNumber(i+1) + "totalFinish");
			}
			else
			{
				totalTime += worldTotalTime[i];
				totalFinished += worldTotalFinish[i];
			}
		}
		if(totalFinished == 0) return 0.0f;

		return totalTime/totalFinished;
	}
	
	public float GetTotalFinish()
	{
		int totalFinish = 0;
		for(int i = 0; i < 6; i++)
		{
			if(localStats)
			{
				totalFinish += PlayerPrefs.GetInt(Utility.GetColorFromNumber(i+1) + "totalFinish");
			}
			else
			{
				totalFinish += worldTotalFinish[i];
			}
		}

		return totalFinish;
	}

	/// <summary>
	/// The result is a fraction; the float cast keeps 3 finishes out of 4 tries at 0.75 instead of
	/// integer 0.
	/// </summary>
	public float GetSuccessRate()
	{
		int totalFinished = 0;
		int totalTry = 0;

		for(int i = 0; i < 6; i++)
		{
			if(localStats)
			{
				totalFinished += PlayerPrefs.GetInt(Utility.GetColorFromNumber(i+1) + "totalFinish");
				totalTry += PlayerPrefs.GetInt(Utility.GetColorFromNumber(i+1) + "totalTry");
			}
			else
			{
				totalFinished += worldTotalFinish[i];
				totalTry += worldTotalTry[i];
			}
		}

		if(totalTry == 0) return 0.0f;

		return (float)totalFinished/totalTry;
	}

	/// <summary>
	/// The colour must be 1 to 6; any other value throws IndexOutOfRangeException.
	/// </summary>
	public float GetBestTimeOfColor(int color)
	{
		return bestTimes[color-1];
	}
	
	public float GetAverageTimeOfColor(int color)
	{
		return averageTimes[color-1];
	}
	
	public float GetTotalFinishOfColor(int color)
	{
		if(localStats)
		{
			return PlayerPrefs.GetInt(Utility.GetColorFromNumber(color) + "totalFinish");
		}
		
		return worldTotalFinish[color-1];
	}
	
	public float GetSuccessRateOfColor(int color)
	{
		return successRates[color-1];
	}

	/// <summary>
	/// Selection-sorts the colours by ascending best time, then rotates the zero (no time) entries
	/// to the back. For example, times {0, 12.5, 0, 9, 0, 0} for colours 1 to 6 sort to
	/// [1,3,5,6,4,2], and after rotation the result is [4,2,1,3,5,6].
	/// </summary>
	public int[] GetBestTimeColorOrder()
	{
		int[] colorOrder = {1,2,3,4,5,6}; //white, yellow, red, brown, black, green
		for (int i = 0; i < 6; i++)
		{
			int minIndex = i;
			for (int j = i+1; j < 6; j++)
				if (bestTimes[colorOrder[minIndex] - 1] > bestTimes[colorOrder[j] - 1])
					minIndex = j;
			
			int temp = colorOrder[i];
			colorOrder[i] = colorOrder[minIndex];
			colorOrder[minIndex] = temp;
		}
		
		// If even the last, largest value is zero, every colour is empty and no swap has happened,
		// so the result is 1 to 6 in order.
		if(bestTimes[colorOrder[5]-1] == 0.0f)
			return colorOrder;

		// This loop ends because the last slot is known to be non-zero; each pass moves the first
		// entry to the end and keeps the order of the rest.
		while(bestTimes[colorOrder[0]-1] == 0.0f)
		{
			int temp = colorOrder[0];
			for(int i = 0; i < 5; i++)
			{
				colorOrder[i] = colorOrder[i+1];
			}
			colorOrder[5] = temp;
		}
		
		return colorOrder;
	}
	
	/// <summary>
	/// Same ranking and zero handling as GetBestTimeColorOrder, applied to averageTimes.
	/// </summary>
	public int[] GetAverageTimeColorOrder()
	{
		int[] colorOrder = {1,2,3,4,5,6}; //white, yellow, red, brown, black, green
		for (int i = 0; i < 6; i++)
		{
			int minIndex = i;
			for (int j = i+1; j < 6; j++)
				if (averageTimes[colorOrder[minIndex] - 1] > averageTimes[colorOrder[j] - 1])
					minIndex = j;
			
			int temp = colorOrder[i];
			colorOrder[i] = colorOrder[minIndex];
			colorOrder[minIndex] = temp;
		}

		if(averageTimes[colorOrder[5]-1] == 0.0f)
			return colorOrder;
		
		while(averageTimes[colorOrder[0]-1] == 0.0f)
		{
			int temp = colorOrder[0];
			for(int i = 0; i < 5; i++)
			{
				colorOrder[i] = colorOrder[i+1];
			}
			colorOrder[5] = temp;
		}
				
		return colorOrder;
	}
	
	/// <summary>
	/// Sorts in descending order, so the colour with the most completed runs comes first and zero
	/// counts end up last.
	/// </summary>
	public int[] GetCompletedRunsColorOrder()
	{
		int[] colorOrder = {1,2,3,4,5,6}; //white, yellow, red, brown, black, green
		for (int i = 0; i < 6; i++)
		{
			int maxIndex = i;
			for (int j = i+1; j < 6; j++)
				if (completedRuns[colorOrder[maxIndex] - 1] < completedRuns[colorOrder[j] - 1])
					maxIndex = j;
			
			int temp = colorOrder[i];
			colorOrder[i] = colorOrder[maxIndex];
			colorOrder[maxIndex] = temp;
		}

		if(completedRuns[colorOrder[5]-1] == 0)
			return colorOrder;

		while(completedRuns[colorOrder[0]-1] == 0)
		{
			int temp = colorOrder[0];
			for(int i = 0; i < 5; i++)
			{
				colorOrder[i] = colorOrder[i+1];
			}
			colorOrder[5] = temp;
		}

		return colorOrder;
	}
	
	/// <summary>
	/// Same descending ranking as GetCompletedRunsColorOrder, applied to successRates.
	/// </summary>
	public int[] GetSuccesRateColorOrder()
	{
		int[] colorOrder = {1,2,3,4,5,6}; //white, yellow, red, brown, black, green
		for (int i = 0; i < 6; i++)
		{
			int maxIndex = i;
			for (int j = i+1; j < 6; j++)
				if (successRates[colorOrder[maxIndex] - 1] < successRates[colorOrder[j] - 1])
					maxIndex = j;
			
			int temp = colorOrder[i];
			colorOrder[i] = colorOrder[maxIndex];
			colorOrder[maxIndex] = temp;
		}

		if(successRates[colorOrder[5]-1] == 0.0f)
			return colorOrder;

		while(successRates[colorOrder[0]-1] == 0.0f)
		{
			int temp = colorOrder[0];
			for(int i = 0; i < 5; i++)
			{
				colorOrder[i] = colorOrder[i+1];
			}
			colorOrder[5] = temp;
		}

		return colorOrder;

	}

	/// <summary>
	/// For each colour, scans the leaderboard entries 1, 2, 3 and so on while an entry has a Color
	/// key, and takes the time of the lowest-numbered entry whose colour name matches. A colour
	/// that is not found keeps the zero set by ClearStats.
	/// </summary>
	private void FillLocalBestTimeColorPosition()
	{
		for(int colorChecked = 0; colorChecked < 6; colorChecked++)
		{
			int leaderboardNumber = 1;
			bool checkedAll = false;
			while(PlayerPrefs.HasKey(leaderboardNumber + "Color") && !checkedAll) //stop the search at the end of the leaderboard, or when the color has been found.
			{
				if(PlayerPrefs.GetString(leaderboardNumber + "Color") == Utility.GetColorFromNumber(colorChecked+1))
				{
					bestTimes[colorChecked] = PlayerPrefs.GetFloat(leaderboardNumber + "Time");
					checkedAll = true;
				}
				leaderboardNumber++;
			}
		}
	}

	private void FillLocalAverageScoreCompletedRunsAndSuccesRate()
	{
		for(int colorChecked = 0; colorChecked < 6; colorChecked++)
		{
			// All three keys must exist; if any one is missing, the colour gets zeros rather than
			// partial values.
			if(PlayerPrefs.HasKey(Utility.GetColorFromNumber(colorChecked+1) + "totalFinish") &&
			   PlayerPrefs.HasKey(Utility.GetColorFromNumber(colorChecked+1) + "totalTime")   &&
			   PlayerPrefs.HasKey(Utility.GetColorFromNumber(colorChecked+1) + "totalTry"))
			{
				averageTimes[colorChecked] = PlayerPrefs.GetFloat(Utility.GetColorFromNumber(colorChecked+1) + "totalTime")/PlayerPrefs.GetInt(Utility.GetColorFromNumber(colorChecked+1) + "totalFinish");
				completedRuns[colorChecked] = PlayerPrefs.GetInt(Utility.GetColorFromNumber(colorChecked+1) + "totalFinish");
				successRates[colorChecked] = (float)PlayerPrefs.GetInt(Utility.GetColorFromNumber(colorChecked+1) + "totalFinish")/PlayerPrefs.GetInt(Utility.GetColorFromNumber(colorChecked+1) + "totalTry");
			}
			else
			{
				averageTimes[colorChecked] = 0.0f;
				completedRuns[colorChecked] = 0;
				successRates[colorChecked] = 0.0f;
			}
		}
	}

	/// <summary>
	/// SetStatsRaw must come first; the fill then parses the table and derives the per-colour
	/// values, with zero divisors giving 0.
	/// </summary>
	public void FillWithWorldStats()
	{
		ClearStats();
		localStats = false;

		ParseStatsRaw();

		for(int colorChecked = 0; colorChecked < 6; colorChecked++)
		{
			// Index is offset by one because worldBestTime[0] holds the overall best.
			bestTimes[colorChecked] = worldBestTime[colorChecked+1];
			if(worldTotalFinish[colorChecked] == 0)
			{
				averageTimes[colorChecked] = 0.0f;
			}
			else
			{
				averageTimes[colorChecked] = worldTotalTime[colorChecked]/worldTotalFinish[colorChecked];
			}
			completedRuns[colorChecked] = worldTotalFinish[colorChecked];
			if(worldTotalTry[colorChecked] == 0)
			{
				successRates[colorChecked] = 0.0f;
			}
			else
			{
				successRates[colorChecked] = (float)worldTotalFinish[colorChecked]/worldTotalTry[colorChecked];
			}
		}
	}
	
	public void SetStatsRaw(string data)
	{
		worldStatsRaw = data;
	}

	/// <summary>
	/// Expects at least 25 fields. Fields 0 to 6 are best times, 7 to 12 total times, 13 to 18
	/// finish counts and 19 to 24 try counts. A shorter table throws IndexOutOfRangeException, and
	/// a non-numeric field throws FormatException.
	/// </summary>
	private void ParseStatsRaw()
	{
		if(worldStatsRaw != null)
		{
			// Splitting on both separators flattens the rows and columns into one list of fields.
			string[] dataByRows = worldStatsRaw.Split(new char[]{'\n','\t'});
			for(int i = 0; i < dataByRows.Length; i++)
			{
				// Empty fields, such as the one after a trailing newline, parse as zero.
				if(dataByRows[i] == string.Empty) dataByRows[i] = "0";
			}
			
			worldBestTime[0] = float.Parse(dataByRows[0], CultureInfo.InvariantCulture); //overall best
			// Colour i+1 reads its totals from fields i+7, i+13 and i+19; for example, colour 1's
			// try count is field 19.
			for(int i = 0; i < 6; i++)
			{
				worldBestTime[i] = float.Parse(dataByRows[i], CultureInfo.InvariantCulture);
				worldTotalTime[i] = float.Parse(dataByRows[i+6+1], CultureInfo.InvariantCulture);
				worldTotalFinish[i] = int.Parse(dataByRows[i+12+1]);
				worldTotalTry[i] = int.Parse(dataByRows[i+18+1]);
			}
			worldBestTime[6] = float.Parse(dataByRows[6], CultureInfo.InvariantCulture);
		}
	}

}
