/*
 * Generates distance and time targets for time-trial quest parts and writes them into the quest
 * data. GenerateTimeDistanc appends one entry per part, numbered from 1, to DistTimeList. Replace
 * copies the entries into the parts in the same order. Clear empties the list, which
 * GenerateTimeDistanc never does itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace InGame 
{
	public class TimeTrialProgresion : MonoBehaviour {
		myClass.qwest[] TimeTrialQwests;

		[Header("--- Starta Vērtības ---")]
		[SerializeField]
		float startDist = 1;
		[SerializeField]
		float distStep = 0.1f;

		[SerializeField]
		int sec = 23; 

		[Header("--- ---")]
		[SerializeField]
		List<TimeTrialProgress> DistTimeList = new List<TimeTrialProgress>();
		


		public void GenerateTimeDistanc()
		{
			TimeTrialQwests = transform.GetComponent<QwestSetings> ().GetTimeTrialQwests ();

			// Base distance in hundredths of startDist, e.g. 1 gives 100.
			int ResultDist = System.Convert.ToInt32(startDist * 100);
			int Id = 0;

			for (int q = 0; q < TimeTrialQwests.Length; q++) {
				for (int p = 0; p < TimeTrialQwests[q].Parts.Count; p++) {
					// Each part adds startDist × distStep × Id × 100; with the defaults the
					// distances run 100, 110, 130, 160.
					ResultDist += System.Convert.ToInt32(startDist * (distStep *Id) * 100);
					int min = 0;

					// Minutes equal 2 × log10(Id), plus sec seconds: Id 1 gives 0:23, Id 2 gives
					// 36 + 23 = 59 seconds, Id 3 gives 57 + 23 = 80, which becomes 1:20.
					float TimeCalculate = (float)System.Math.Log10(Id)* 2; 
					int TimeResult = Mathf.FloorToInt(TimeCalculate * 60) + sec;

					while (TimeResult >= 60) {
						TimeResult -=  60;
						min ++;
					}
					// A negative result falls back to the plain sec value.
					if (TimeResult < 0) {
						TimeResult = sec;
					}
					DistTimeList.Add (new TimeTrialProgress (Id + 1, new ttPart (ResultDist, min, TimeResult)));
					Id ++;
				}
			}
		}
		public void Clear()
		{
			DistTimeList.Clear ();
		}
		public void Replace()
		{
			if (DistTimeList.Count > 0) {
				if (TimeTrialQwests == null) TimeTrialQwests = transform.GetComponent<QwestSetings> ().GetTimeTrialQwests ();
				int Id = 0; 
				for (int q = 0; q < TimeTrialQwests.Length; q++) {

					for (int p = 0; p < TimeTrialQwests[q].Parts.Count; p++) {
						// Parts beyond the stored entries keep their existing values.
						if (Id < DistTimeList.Count) {
							TimeTrialQwests[q].Parts[p].Amount = DistTimeList[Id].Part.Distanc;
							TimeTrialQwests[q].Parts[p].min = DistTimeList[Id].Part.min;
							TimeTrialQwests[q].Parts[p].sec = DistTimeList[Id].Part.sec;
							Id ++;
						}
					}
				}
			}
		}

		[System.Serializable]
		public class ttPart
		{
			
			public int Distanc;
			public int min;
			public int sec;

			public ttPart(int Distanc, int min, int sec)
			{
				this.Distanc = Distanc;
				this.min = min;
				this.sec = sec;

			}
		}
		[System.Serializable]
		public class TimeTrialProgress
		{
			public int lvl;
			public ttPart Part;

			public TimeTrialProgress(int lvl, ttPart Part) 
			{
				this.lvl = lvl;
				this.Part = Part;
			}
		}
	}
}
