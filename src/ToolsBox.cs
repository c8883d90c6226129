/*
 * Formats seconds as zero-padded minutes:seconds; for example, 125.7 gives 02:05.
 */
using UnityEngine;

public class ToolsBox : MonoBehaviour {

	public static string SecondsToMinuts( float second )
	{
		int nbMin = ((int)second)/60 ;
		int restSec = ((int)second)%60 ;
		string sec = ""+restSec ;
		string min = ""+nbMin ;
		if (restSec < 10)
		{
			sec = "0"+restSec ;
		}
		if (nbMin < 10)
		{
			min = "0" + nbMin ;
		}

		return min + ":" + sec ;
	}
}
