using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SpeedChampionTests
	{
		[Fact]
		public void ASpeedChampionRacePutsThePlayersTimeOnTheRankingWhichReopensAfterTheRace()
		{
			SingleRaceTests.FromTheStart(() =>
			{
				// The ranking opens on the server's answer, with this week's track and time left.
				string ranking = SingleRaceTests.Type("tap touchArea 13\nwait 60\nshow\n");
				SpeedChampionRankingPacket week = RushPacketFactory.Inst.getSpeedChampionRankingPacket;
				Assert.Contains("comp_speedchampion_ranking(Clone)/trackname: \"" + TextManager.Instance.getValue(2, week.trackId, "Name") + "\"", ranking);
				Assert.Contains("comp_speedchampion_ranking(Clone)/timemindetail: \"" + week.remaintime % 60 + "\"", ranking);
				Assert.Contains("comp_speedchampion_ranking(Clone)/timehourdetail: \"" + week.remaintime / 60 % 24 + "\"", ranking);

				SingleRaceTests.Type("tap startCompete\nwait 30\ntap startBtn\nwait 100\n");
				EngineLoop.RunFrames(4500);
				string after = SingleRaceTests.Type("tap popup_result_backBtn\nwait 200\nshow\n");

				// Back on the menu the ranking reopens with the race's time, ranked first: the top row, above the rivals with no time;
				// the badge counts down from no rank.
				Assert.Equal(1, week.myrank);
				Assert.NotEqual(string.Empty, week.mytime_str);
				string row = "comp_speedchampion_ranking(Clone)/list/Mover/list_championrank_list(Clone)/text: \"";
				Assert.StartsWith(week.mytime_str + "\"", after.Substring(after.IndexOf(row) + row.Length));
				Assert.True(int.Parse(((RankNum)Object.FindObjectOfType(typeof(RankNum))).numText.Text) > 1);
				// It reaches the rank, shakes the menu's cameras and goes.
				EngineLoop.RunFrames(900);
				Assert.Null(GameObject.Find("comp_ranknum(Clone)"));
			});
		}
	}
}
